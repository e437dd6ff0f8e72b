using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EvnoLix
{
    public static class Config
    {
        // Define the method signatures for the iniFile functions.
        [DllImport("kernel32")]
        internal static extern int GetPrivateProfileInt(string app_name, string key_name, int def_value, string file_name);
        [DllImport("kernel32")]
        internal static extern int GetPrivateProfileString(string app_name, string key_name, string def_value, StringBuilder ret_value, int size, string file_name);
        [DllImport("kernel32")]
        internal static extern bool WritePrivateProfileString(string app_name, string key_name, string value, string file_name);


        static string m_evsanixConfigFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ba.bj.h());
        private static T GetPrivateProfile<T>(string section, string key, T def_value, string file_name)
        {
            try
            {
                string null_char = ba.bj.d();
                StringBuilder builder = new StringBuilder(512);
                GetPrivateProfileString(section, key, null_char, builder, builder.Capacity, file_name);

                if (typeof(T) == typeof(int))
                {
                    int readValue = 0;
                    int.TryParse(builder.ToString(), out readValue);
                    return (T)(object)readValue;
                }
                else if (typeof(T) == typeof(string))
                {
                    return (T)(object)builder.ToString();
                }
            }
            catch (Exception)
            {
                return def_value;
            }

            return def_value;
        }

        private static bool WritePrivateProfile(string section, string key, object value, string file_name)
        {
            return WritePrivateProfileString(section, key, value.ToString(), file_name);
        }

        public static bool SetRemoteToolbarVisiable(bool visiable)
        {
            // reverse configurations
            return WritePrivateProfile(ba.bj.E(), ba.bj.e(), visiable ? 0 : 1, m_evsanixConfigFile);
        }
        public static bool GetRemoteToolbarVisible()
        {
            // reverse configurations
            int hide = GetPrivateProfile<int>(ba.bj.E(), ba.bj.e(), 0, m_evsanixConfigFile);

            return hide == 0;
        }

        public static bool SetFPS(Define.EvsanixUseConfig use_config, int custom_value = 0)
        {
            int useConfig = (int)use_config;
            if (use_config == Define.EvsanixUseConfig.Custom)
            {
                useConfig = custom_value;
            }
            return WritePrivateProfile(ba.bj.F(), ba.bj.f(), useConfig, m_evsanixConfigFile);
        }
        public static int GetFPS()
        {
            return GetPrivateProfile(ba.bj.F(), ba.bj.f(), 0, m_evsanixConfigFile);
        }
        public static bool SetResolution(Define.EvsanixUseConfig use_config, int custom_value = 0)
        {
            int useConfig = (int)use_config;
            if (use_config == Define.EvsanixUseConfig.Custom)
            {
                useConfig = custom_value;
            }
            return WritePrivateProfile(ba.bj.F(), ba.bj.G(), useConfig, m_evsanixConfigFile);
        }
        public static int GetResolution()
        {
            return GetPrivateProfile(ba.bj.F(), ba.bj.G(), 0, m_evsanixConfigFile);
        }

        public static string GetHostName(string device_id)
        {
            return GetPrivateProfile(ba.bj.g(), string.Format(ba.bj.H(), device_id), string.Empty, m_evsanixConfigFile);
        }
    }
}
