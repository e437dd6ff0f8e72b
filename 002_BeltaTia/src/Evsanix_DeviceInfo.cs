using App.Text;
using EvnoLix;

namespace BeltaTia
{
    /// <summary>
    /// The device account, handed to the Depplink agent through its HKLM key, and the
    /// remote-connection notifications, written to the event log.
    /// </summary>
    class Evsanix_DeviceInfo
    {
        string _device_id;
        string _device_password;

        public string DeviceID
        {
            get { return _device_id; }
            set
            {
                if (value != _device_id) IsChanged = true;
                _device_id = value;
            }
        }

        public string DevicePassword
        {
            get { return _device_password; }
            set
            {
                if (value != _device_password) IsChanged = true;
                _device_password = value;
            }
        }

        /// <summary>
        /// Set while the account has not yet reached the Depplink agent.
        /// </summary>
        public bool IsChanged { get; private set; }

        /// <summary>
        /// Writes the account under the agent's key. The key is not created, so while the agent
        /// is missing the write fails and IsChanged stays set.
        /// </summary>
        public void SendDepplinkAccount()
        {
            var key = StringTable.GetString52();
            if (Utils.WriteRegistry(key, nameof(DeviceID), DeviceID) &&
                Utils.WriteRegistry(key, nameof(DevicePassword), DevicePassword))
            {
                IsChanged = false;
            }
        }

        public void SendEvsanixRemoteConnectStat(string server_id, string client_id, Define.EvsanixConnectState state)
        {
            Utils.WriteEventLogEntry(StringTable.GetString39(), string.Format(StringTable.GetString53(), server_id, client_id, state));
        }
    }
}
