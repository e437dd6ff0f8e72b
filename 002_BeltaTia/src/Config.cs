using System;
using System.IO;
using App.Text;

namespace BeltaTia
{
    /// <summary>
    /// The service's settings, in an INI file beside the executable. The three Evsanix values are
    /// AES-encrypted hex (EvnoLix.Crypto.AESEncrypt256), handed to Evsanix.Setup as they are.
    /// </summary>
    class Config
    {
        static readonly Config _instance = new Config();
        readonly string _file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString49());

        internal static Config Instance
        {
            get { return _instance; }
        }

        public string LogPath { get; private set; }
        public string EvsanixPipeName { get; private set; }
        public string EvsanixAuthID { get; private set; }
        public string EvsanixAuthPassword { get; private set; }
        public bool RemoteConnectNotify { get; private set; }

        /// <summary>
        /// Reads the settings. With create_default, a missing file is first written with the
        /// defaults: logs beside the executable, empty Evsanix values, notification on.
        /// </summary>
        public void Load(bool create_default)
        {
            var section = StringTable.GetString50();
            if (create_default && !File.Exists(_file))
            {
                Utils.WritePrivateProfile(section, nameof(LogPath), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString51()), _file);
                Utils.WritePrivateProfile(section, nameof(EvsanixPipeName), string.Empty, _file);
                Utils.WritePrivateProfile(section, nameof(EvsanixAuthID), string.Empty, _file);
                Utils.WritePrivateProfile(section, nameof(EvsanixAuthPassword), string.Empty, _file);
                Utils.WritePrivateProfile(section, nameof(RemoteConnectNotify), 1, _file);
            }

            LogPath = Utils.GetPrivateProfile(section, nameof(LogPath), string.Empty, _file);
            EvsanixPipeName = Utils.GetPrivateProfile(section, nameof(EvsanixPipeName), string.Empty, _file);
            EvsanixAuthID = Utils.GetPrivateProfile(section, nameof(EvsanixAuthID), string.Empty, _file);
            EvsanixAuthPassword = Utils.GetPrivateProfile(section, nameof(EvsanixAuthPassword), string.Empty, _file);
            RemoteConnectNotify = Utils.GetPrivateProfile(section, nameof(RemoteConnectNotify), 0, _file) != 0;
        }
    }
}
