/*
 * Static helpers for the service: INI reads and writes through the kernel32 profile calls, HKLM
 * registry reads and writes for int and string values, IPv4 and MAC lookup for active adapters,
 * hex conversion of byte arrays, and event log entries. The generic helpers support only int and
 * string and fall back to the given default, or return false, for any other type.
 * GetPrivateProfile alone swallows exceptions and returns the default; the others let exceptions
 * reach the caller.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using App.Text;

namespace BeltaTia
{
    class Utils
    {
        /// <summary>
        /// ini 파일의 정수값 읽기
        /// </summary>
        [DllImport("kernel32")]
        internal static extern int GetPrivateProfileInt(string app_name, string key_name, int def_value, string file_name);

        /// <summary>
        /// ini 파일의 문자열 값 읽기
        /// </summary>
        [DllImport("kernel32")]
        internal static extern int GetPrivateProfileString(string app_name, string key_name, string def_value, StringBuilder ret_value, int size, string file_name);

        /// <summary>
        /// ini 파일 값 쓰기
        /// </summary>
        [DllImport("kernel32")]
        internal static extern bool WritePrivateProfileString(string app_name, string key_name, string value, string file_name);

        /// <summary>
        /// ini 파일의 설정 값들을 읽는다
        /// </summary>
        public static T GetPrivateProfile<T>(string section, string key, T def_value, string file_name)
        {
            try
            {
                var string_empty = StringTable.GetString46();
                // A 512-character buffer: a longer value is cut to what fits, since the API writes
                // at most size characters including the terminator.
                var sb = new StringBuilder(512);
                // The returned count is ignored; a missing key leaves the table fallback string in
                // the buffer.
                GetPrivateProfileString(section, key, string_empty, sb, sb.Capacity, file_name);
                if (typeof(T) == typeof(int))
                {
                    int val = 0;
                    // Missing or unparsable text gives def_value.
                    if (!int.TryParse(sb.ToString(), out val)) return def_value;
                    return (T)((object)val);
                }
                else if (typeof(T) == typeof(string))
                {
                    // For string, whatever is in the buffer is returned, including the fallback
                    // text for a missing key, not def_value.
                    return (T)((object)sb.ToString());
                }
            }
            catch (Exception)
            {
                return def_value;
            }

            // Reached for any T other than int or string.
            return def_value;
        }

        
        /// <summary>
        /// ini 파일로 값들을 저장
        /// </summary>
        public static bool WritePrivateProfile(string section, string key, object value, string file_name)
        {
            // Every value is written as its ToString() text, so a null value throws here.
            return WritePrivateProfileString(section, key, value.ToString(), file_name);
        }

        /// <summary>
        /// 현재 PC의 라우팅 가능한 IP 주소 구하기
        /// </summary>
        public static List<IP4Addr> GetIPAddress(string interface_name = "", NetworkInterfaceType interface_type = NetworkInterfaceType.Ethernet)
        {
            List<IP4Addr> return_list = null;

            try
            {
                // Only adapters whose status is Up are considered; an empty interface_name matches
                // every adapter name.
                foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces().Where(x => x.OperationalStatus == OperationalStatus.Up))
                {
                    if (string.IsNullOrEmpty(interface_name) || interface_name == adapter.Name)
                    {
                        // The type must match exactly, so with the Ethernet default a wireless
                        // adapter is skipped even when its name matches.
                        if (interface_type != adapter.NetworkInterfaceType)
                            continue;

                        // Only the first IPv4 unicast address of each adapter is reported;
                        // adapters with none are left out.
                        var ip_info = adapter.GetIPProperties().UnicastAddresses.FirstOrDefault(x => x.Address.AddressFamily == AddressFamily.InterNetwork);
                        if (ip_info != null)
                        {
                            var mac_address = adapter.GetPhysicalAddress();
                            if (mac_address != null)
                            {
                                // PhysicalAddress.ToString gives hex digits with no separators,
                                // e.g. 001A2B3C4D5E.
                                var chars = mac_address.ToString().ToCharArray();
                                var builder = new StringBuilder();
                                for (var i = 0; i < chars.Length; i++)
                                {
                                    // The separator goes before each even index after the first,
                                    // i.e. between digit pairs: for 12 digits, before indexes 2,
                                    // 4, 6, 8 and 10, giving six groups.
                                    if (builder.Length > 0 && (i+1) % 2 != 0)
                                    {
                                        builder.Append(StringTable.GetString47());
                                    }
                                    builder.Append(chars[i].ToString());
                                }

                                // The list is created on the first match, so the method returns
                                // null, not an empty list, when nothing qualifies.
                                if (return_list == null)
                                {
                                    return_list = new List<IP4Addr>();
                                }
                                return_list.Add(new IP4Addr
                                {
                                    InterfaceName = adapter.Name,
                                    IPAddress = ip_info.Address.ToString(),
                                    MACAddress = builder.ToString()
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return return_list;
        }

        /// <summary>
        /// registry 설정값 읽기
        /// </summary>
        public static T ReadRegistry<T>(string path, string key, T default_value)
        {
            try
            {
                // Reads from HKEY_LOCAL_MACHINE only; a missing subkey gives default_value.
                using (RegistryKey os_key = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (os_key == null) return default_value;

                    if (typeof(T) == typeof(int))
                    {
                        // GetValue returns default_value when the value name is absent; the cast
                        // then unboxes, so a value stored with another type, such as a string read
                        // as int, throws InvalidCastException.
                        var val = os_key.GetValue(key, default_value);
                        return (T)val;
                    }
                    else if (typeof(T) == typeof(string))
                    {
                        var val = os_key.GetValue(key, default_value);
                        return (T)val;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Also reached for types other than int and string, which are never looked up.
            return default_value;
        }

        /// <summary>
        /// registry 설정값 쓰기, 기본적으로 경로가 없을 시 쓰기 안함
        /// </summary>
        public static bool WriteRegistry<T>(string path, string key, T value, bool is_create_path = false)
        {
            try
            {
                // Opened writable; if the key is missing, it is created only when is_create_path
                // is set, otherwise false is returned.
                RegistryKey os_key = Registry.LocalMachine.OpenSubKey(path, true);
                if (os_key == null && is_create_path)
                {
                    os_key = Registry.LocalMachine.CreateSubKey(path);
                    if (os_key == null)
                    {
                        return false;
                    }
                }
                else if (os_key == null && is_create_path == false)
                {
                    return false;
                }

                // Disposes the key on every path below, including the unsupported-type return.
                using (os_key)
                {
                    // int is stored as REG_DWORD and string as REG_SZ; any other T writes nothing
                    // and returns false.
                    if (typeof(T) == typeof(int))
                    {
                        os_key.SetValue(key, value, RegistryValueKind.DWord);
                    }
                    else if (typeof(T) == typeof(string))
                    {
                        os_key.SetValue(key, value, RegistryValueKind.String);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// 16진수 문자열(90AA3F 10 90AA3F10)을 byte[]로 변환
        /// https://stackoverflow.com/questions/321370/how-can-i-convert-a-hex-string-to-a-byte-array
        /// </summary>
        public static byte[] ToByteArray(String hexString)
        {
            try
            {
                // Each pair of characters becomes one byte, e.g. 1F00 gives 0x1F, 0x00. With an
                // odd length the last Substring runs past the end and throws; a non-hex pair makes
                // Convert.ToByte throw.
                byte[] retval = new byte[hexString.Length / 2];
                for (int i = 0; i < hexString.Length; i += 2)
                    retval[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
                return retval;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// byte[]를 16진수 문자열(90AA3F 10 90AA3F10)으로 변환
        /// https://stackoverflow.com/questions/12363384/how-can-i-convert-a-byte-to-hexadecimal-in-c
        /// </summary>
        public static string ByteToHex(byte[] byArray)
        {
            // Each byte is formatted with the table format string and the pieces are joined with
            // the table separator; an empty array gives an empty string.
            return string.Join(StringTable.GetString46(), byArray.Select(by => by.ToString(StringTable.GetString75())));
        }

        public static void WriteEventLogEntry(string app_name, string message)
        {
            EventLog event_log = new EventLog();

            try
            {
                // Checking for and creating an event source need administrative rights; the
                // installer runs the service as LocalSystem.
                if (!EventLog.SourceExists(app_name))
                {
                    EventLog.CreateEventSource(app_name, StringTable.GetString48());
                }
                event_log.Source = app_name;

                // Every entry uses event ID 8 and the Information type.
                int event_id = 8;
                event_log.WriteEntry(message, EventLogEntryType.Information, event_id);
            }
            finally
            {
                // Close runs even when source creation or writing throws; the exception still
                // reaches the caller.
                event_log.Close();
            }
        }

        /// <summary>
        /// Holds one active adapter's name, its first IPv4 address and its separated MAC text, as
        /// built by GetIPAddress.
        /// </summary>
        internal struct IP4Addr
        {
            public string InterfaceName { get; set; }
            public string IPAddress { get; set; }
            public string MACAddress { get; set; }
        }
    }
}
