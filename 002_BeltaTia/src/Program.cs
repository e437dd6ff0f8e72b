/*
 * Chooses how the service runs: from an interactive session it is built and driven by
 * TestStartupAndStop at the console; otherwise ServiceBase.Run hands a new DordaRa to the service
 * control manager and blocks until it stops.
 */
using System;
using System.ServiceProcess;
using App.Text;

namespace BeltaTia
{
    static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        static void Main(string[] args)
        {
            if (Environment.UserInteractive)
            {
                Console.WriteLine(StringTable.GetString45());
                DordaRa service = new DordaRa();
                service.TestStartupAndStop(args);
            }
            else
            {
                ServiceBase.Run(new ServiceBase[]
                {
                    new DordaRa()
                });
            }
        }
    }
}
