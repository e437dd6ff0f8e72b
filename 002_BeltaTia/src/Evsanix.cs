using System;
using EvnoLix;

namespace BeltaTia
{
    /// <summary>
    /// The remote-support service's local IPC, as the service uses it: it raises the device
    /// account when device info arrives or changes, and the remote-connection state when a
    /// remote control of this device starts or stops.
    /// </summary>
    class Evsanix
    {
        // This device's ID, from its latest device info.
        string _device_id = string.Empty;

        public Evsanix()
        {
            IPCServer = new ServerIPC();
            IPCServer.EVENT_DeviceInfo += (result_code, id, password) =>
            {
                if (result_code == (int)Define.EvsanixErrorCode.Success)
                    OnDeviceInfo(id, password);
            };
            IPCServer.EVENT_DeviceInfoChanged += OnDeviceInfo;
            IPCServer.EVENT_RemoteControlStarted += client_id =>
                EVENT_SendEvsanixRemoteConnectStat?.Invoke(_device_id, client_id, Define.EvsanixConnectState.Connected);
            IPCServer.EVENT_RemoteControlStoped += client_id =>
                EVENT_SendEvsanixRemoteConnectStat?.Invoke(_device_id, client_id, Define.EvsanixConnectState.Disconnected);
        }

        public ServerIPC IPCServer { get; private set; }

        public event Action<string, string> EVENT_SendEvsanixAccount;
        public event Action<string, string, Define.EvsanixConnectState> EVENT_SendEvsanixRemoteConnectStat;

        /// <summary>
        /// Connects and signs in; the arguments are the encrypted settings.
        /// </summary>
        public bool Setup(string pipe_name, string auth_id, string auth_password)
        {
            return IPCServer.SetupLocalPIPE(pipe_name, auth_id, auth_password);
        }

        void OnDeviceInfo(string id, string password)
        {
            _device_id = id;
            EVENT_SendEvsanixAccount?.Invoke(id, password);
        }
    }
}
