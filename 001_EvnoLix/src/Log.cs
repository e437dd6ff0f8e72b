using Serilog;
using Serilog.Events;

namespace EvnoLix
{
    /// <summary>
    /// The library's logger. Until Init is called, messages go to the Serilog logger that the
    /// host program set up.
    /// </summary>
    public static class Log
    {
        private static ILogger m_logger;

        public static void Init(string log_full_file_path, string level)
        {
            var upper_level = level.ToUpper();
            var minimum = LogEventLevel.Information;
            if (upper_level == ba.bj.ab()) minimum = LogEventLevel.Verbose;
            else if (upper_level == ba.bj.ac()) minimum = LogEventLevel.Debug;
            else if (upper_level == ba.bj.ad()) minimum = LogEventLevel.Warning;
            else if (upper_level == ba.bj.ae()) minimum = LogEventLevel.Error;
            else if (upper_level == ba.bj.af()) minimum = LogEventLevel.Fatal;

            m_logger = new LoggerConfiguration()
                .MinimumLevel.Is(minimum)
                .WriteTo.File(log_full_file_path, rollingInterval: RollingInterval.Day)
                .CreateLogger();
        }

        private static ILogger Logger
        {
            get { return m_logger ?? Serilog.Log.Logger; }
        }

        public static void INFO(string message)
        {
            Logger.Information(message);
        }

        public static void WARN(string message)
        {
            Logger.Warning(message);
        }

        public static void ERROR(string message)
        {
            Logger.Error(message);
        }
    }
}
