using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using App.Text;
using BeltaTia;
using EvnoLix;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class DordaRaTests
    {
        static readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString49());
        static readonly string EventLogFolder = Path.Combine(Path.GetTempPath(), "beltatia-eventlog-" + Process.GetCurrentProcess().Id);

        static T Field<T>(DordaRa service, string name)
        {
            return (T)typeof(DordaRa).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
        }

        static void Call(DordaRa service, string name, params object[] args)
        {
            typeof(DordaRa).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
        }

        static void Settings(string key, object value)
        {
            Utils.WritePrivateProfile(StringTable.GetString50(), key, value, SettingsFile);
        }

        /// <summary>
        /// A DordaRa whose settings point at a stand-in service, after the two calls Run makes
        /// once that service runs.
        /// </summary>
        static (DordaRa service, Peer peer) Running(bool notify)
        {
            var peer = new Peer();
            File.Delete(SettingsFile);
            Settings(nameof(BeltaTia.Config.EvsanixPipeName), Crypto.AESEncrypt256(peer.PipeName));
            Settings(nameof(BeltaTia.Config.EvsanixAuthID), Crypto.AESEncrypt256(Peer.AuthID));
            Settings(nameof(BeltaTia.Config.EvsanixAuthPassword), Crypto.AESEncrypt256(Peer.AuthToken));
            Settings(nameof(BeltaTia.Config.RemoteConnectNotify), notify ? 1 : 0);
            Settings(nameof(BeltaTia.Config.LogPath), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString51()));

            var service = new DordaRa();
            var config = BeltaTia.Config.Instance;
            var evsanix = Field<Evsanix>(service, "_evsanix");
            peer.Watch(evsanix.IPCServer);
            Assert.True(evsanix.Setup(config.EvsanixPipeName, config.EvsanixAuthID, config.EvsanixAuthPassword));
            Assert.Equal("Connected", peer.Next());
            Assert.Equal("Auth True", peer.Next());
            Assert.True(evsanix.IPCServer.GetDeviceInfo());
            Assert.Equal($"DeviceInfo Success {Peer.DeviceID} {Peer.DevicePassword}", peer.Next());
            return (service, peer);
        }

        [Fact]
        public void FirstStartWritesDefaultSettingsAndLogs()
        {
            var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString51());
            File.Delete(SettingsFile);
            if (Directory.Exists(logs))
                Directory.Delete(logs, true);

            var service = new DordaRa();
            var config = BeltaTia.Config.Instance;
            Assert.True(File.Exists(SettingsFile));
            Assert.Equal(logs, config.LogPath);
            Assert.Equal(string.Empty, config.EvsanixPipeName);
            Assert.True(config.RemoteConnectNotify);
            Assert.Equal(5, Utils.GetPrivateProfile(StringTable.GetString50(), "Missing", 5, SettingsFile));

            Call(service, "OnStart", new object[] { new string[0] });
            Logger.VERBOSE("below the DEBUG level the service asks for");
            Call(service, "OnStop");
            var log = File.ReadAllLines(Directory.GetFiles(logs).Single());
            Assert.Contains(log, line => line.Contains("[INF] " + typeof(DordaRa).Assembly.GetName().Version));
            Assert.DoesNotContain(log, line => line.Contains("[VRB]"));
            Assert.True(log.Count(line => line.Contains("[INF]")) >= 3, string.Join("\n", log));
        }

        [Fact]
        public void AccountReachesTheDepplinkKeyOnceItExists()
        {
            var key = StringTable.GetString52();
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
            var (service, peer) = Running(notify: true);
            var account = Field<Evsanix_DeviceInfo>(service, "_evsanix_device_info");
            Assert.True(account.IsChanged);

            Registry.LocalMachine.CreateSubKey(key).Close();
            peer.Service.Command("account 111222333 pw9");
            Assert.Equal("DeviceInfoChanged 111222333 pw9", peer.Next());
            Assert.False(account.IsChanged);
            using (var agent = Registry.LocalMachine.OpenSubKey(key))
            {
                Assert.Equal("111222333", agent.GetValue(nameof(Evsanix_DeviceInfo.DeviceID)));
                Assert.Equal("pw9", agent.GetValue(nameof(Evsanix_DeviceInfo.DevicePassword)));
            }
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }

        [Fact]
        public void RemoteConnectionsAreWrittenToTheEventLogWhileNotifyIsOn()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + EventLogFolder);
            var (service, peer) = Running(notify: true);
            peer.Service.Command("start 444");
            peer.Service.Command("stop 444");
            Assert.Equal("Started 444", peer.Next());
            Assert.Equal("Stoped 444", peer.Next());
            Assert.Equal(new[] { $"{Peer.DeviceID} 444 Connected", $"{Peer.DeviceID} 444 Disconnected" }, Entries());

            Settings(nameof(BeltaTia.Config.RemoteConnectNotify), 0);
            BeltaTia.Config.Instance.Load(false);
            peer.Service.Command("start 445");
            Assert.Equal("Started 445", peer.Next());
            Assert.Equal(2, Entries().Length);
        }

        static string[] Entries()
        {
            using (var log = new EventLog(StringTable.GetString48()))
                return log.Entries.Cast<EventLogEntry>().Where(e => e.Source == StringTable.GetString39()).Select(e => e.Message).ToArray();
        }
    }
}
