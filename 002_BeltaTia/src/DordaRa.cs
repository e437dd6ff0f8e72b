/*
 * Runs a Windows service whose background task waits for another service to reach Running, then
 * signs in to it over a pipe and asks for device information. Account and connection-state events
 * raised by Evsanix are handed to Evsanix_DeviceInfo, and a 10-second timer resends the account
 * whenever that object reports a change. The constructor must finish building the config, logger,
 * event hooks, timer and task before OnStart uses them; OnStop halts only the timer.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using EvnoLix;
using App.Text;

namespace BeltaTia
{
    /// <summary>
    /// Windows service that waits for the remote-support service, signs in over its pipe, and
    /// forwards account and connection events through Evsanix_DeviceInfo.
    /// </summary>
    public class DordaRa : ServiceBase
    {
        readonly string _EVSANIX_SERVICE_NAME = StringTable.GetString22();
        /// <summary>
        /// Created unstarted in the constructor and started by OnStart; a Task can be started only
        /// once.
        /// </summary>
        System.Threading.Tasks.Task _task;
        System.Timers.Timer _timer;

        Evsanix _evsanix;
        Config _config;
        Evsanix_DeviceInfo _evsanix_device_info;

        private System.ComponentModel.IContainer components = null;

        public DordaRa()
        {
            InitializeComponent();

            _config = Config.Instance;

            try
            {
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // Config is loaded before the logger is set up because the log folder comes from
                // LogPath.
                _config.Load(true);

                // The level argument is the same table entry that Logger.Init tests in its Debug
                // branch.
                Logger.Init(Path.Combine(_config.LogPath, StringTable.GetString23()), StringTable.GetString24());
                Logger.INFO(string.Format(StringTable.GetString25(), version));

                _evsanix = new Evsanix();
                // Handlers are attached before Run calls Setup, so events raised once the pipe
                // session exists reach them.
                _evsanix.EVENT_SendEvsanixAccount += OnSendEvsanixAccount;
                _evsanix.EVENT_SendEvsanixRemoteConnectStat += OnSendEvsanixRemoteConnectStat;

                _evsanix_device_info = new Evsanix_DeviceInfo();

                _timer = new System.Timers.Timer();
                // Elapsed fires on a thread-pool thread every 10 000 ms after Start, whether or
                // not Run has finished.
                _timer.Interval = 10000; // 10 sec
                _timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);

                _task = new Task(Run);
            }
            catch (Exception ex)
            {
                // A failure here leaves the later fields null; OnStart then throws on them and its
                // own catch logs the error.
                Logger.ERROR(StringTable.GetString26() + ex.Message);
                Console.WriteLine(ex.Message);
            }
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                Logger.INFO(StringTable.GetString27());

                // Run executes on a pool thread, so OnStart returns at once while the wait for the
                // other service goes on.
                _task.Start();

                _timer.Start();
            }
            catch (Exception ex)
            {
                Logger.ERROR(StringTable.GetString28() + ex.Message);
            }
        }

        protected override void OnStop()
        {
            // Null-conditional, so a constructor that failed before creating the timer does not
            // make OnStop throw.
            _timer?.Stop();

            Logger.INFO(StringTable.GetString29());
        }

        internal void TestStartupAndStop(string[] args)
        {
            Console.WriteLine(StringTable.GetString30());
            OnStart(args);
            Console.WriteLine(StringTable.GetString31());
            Console.ReadKey();

            Console.WriteLine(StringTable.GetString32());
            OnStop();
            Console.WriteLine(StringTable.GetString33());

            Thread.Sleep(5000);
        }

        void Run()
        {
            try
            {
                // evsanix 서비스 동작 대기...
                ServiceController evsanix_service = new ServiceController(_EVSANIX_SERVICE_NAME);
                if (evsanix_service == null)
                {
                    Logger.WARN(string.Format(StringTable.GetString34(), _EVSANIX_SERVICE_NAME));
                    return;
                }
                // Counts one-second polls only for the debug log; the loop has no upper bound and
                // ends only when the status reads Running.
                int counter = 0;
                do
                {
                    Logger.DEBUG(string.Format(StringTable.GetString35(), _EVSANIX_SERVICE_NAME, counter));
                    Thread.Sleep(1000);
                    // ServiceController caches Status until Refresh, so without this call the loop
                    // would never see a change.
                    evsanix_service.Refresh();
                    ++counter;
                } while (evsanix_service.Status != ServiceControllerStatus.Running);

                // On a failed sign-in the task ends here and no device info is requested.
                if (!_evsanix.Setup(_config.EvsanixPipeName, _config.EvsanixAuthID, _config.EvsanixAuthPassword))
                {
                    Logger.ERROR(StringTable.GetString36());
                    return;
                }

                _evsanix.IPCServer.GetDeviceInfo();
            }
            catch (Exception ex)
            {
                Logger.ERROR(StringTable.GetString37() + ex.Message);
            }
        }


        void OnSendEvsanixAccount(string id, string password)
        {
            // Stores the received ID and password on the shared device-info object and sends them
            // at once; the timer resends later only while IsChanged is set.
            _evsanix_device_info.DeviceID = id;
            _evsanix_device_info.DevicePassword = password;
            _evsanix_device_info.SendDepplinkAccount();
        }

        void OnSendEvsanixRemoteConnectStat(string server_id, string client_id, Define.EvsanixConnectState stat)
        {
            // With RemoteConnectNotify off, the state change is only written to the debug log and
            // nothing is sent.
            if (!_config.RemoteConnectNotify) {
                Logger.DEBUG(string.Format(StringTable.GetString38(), server_id, client_id, stat.ToString()));
                return;
            }

            _evsanix_device_info.SendEvsanixRemoteConnectStat(server_id, client_id, stat);
        }

        void OnTimer(object sender, ElapsedEventArgs args)
        {
            // Runs on a pool thread, possibly at the same time as the event handlers that write to
            // the same object.
            if (_evsanix_device_info != null && _evsanix_device_info.IsChanged)
            {
                _evsanix_device_info.SendDepplinkAccount();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = StringTable.GetString39();
        }
    }
}
