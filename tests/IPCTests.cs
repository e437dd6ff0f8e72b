using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using EvnoLix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The stand-in service, served in-process on a pipe of its own, and the events one
    /// ServerIPC raises, in the order they arrive.
    /// </summary>
    class Peer
    {
        public const string AuthID = "admin", AuthToken = "secret", DeviceID = "100200300", DevicePassword = "pw1";
        static int _count;

        public readonly string PipeName = "evsanix-test-" + Process.GetCurrentProcess().Id + "-" + Interlocked.Increment(ref _count);
        public readonly EvsanixService.Service Service;
        public readonly ServerIPC IPC = new ServerIPC();
        readonly BlockingCollection<string> _events = new BlockingCollection<string>();

        public Peer(bool serve = true)
        {
            Service = new EvsanixService.Service(PipeName, AuthID, AuthToken, DeviceID, DevicePassword);
            if (serve)
                new Thread(Service.Serve) { IsBackground = true }.Start();
            Watch(IPC);
        }

        public void Watch(ServerIPC ipc)
        {
            ipc.EVENT_ConnectedLocalIPC += () => _events.Add("Connected");
            ipc.EVENT_DisconnectedLocalIPC += () => _events.Add("Disconnected");
            ipc.EVENT_AuthCompleted += auth => _events.Add("Auth " + auth);
            ipc.EVENT_DeviceInfo += (code, id, password) => _events.Add($"DeviceInfo {(Define.EvsanixErrorCode)code} {id} {password}");
            ipc.EVENT_DeviceInfoChanged += (id, password) => _events.Add($"DeviceInfoChanged {id} {password}");
            ipc.EVENT_EvsaNixVersion += version => _events.Add("Version " + version);
            ipc.EVENT_EvsaNixConnectionState += (code, message, state) => _events.Add($"State {(Define.EvsanixErrorCode)code} {state}");
            ipc.EVENT_EvsaNixConnectStateChanged += state => _events.Add("StateChanged " + state);
            ipc.EVENT_RemoteControlStarted += id => _events.Add("Started " + id);
            ipc.EVENT_RemoteControlStoped += id => _events.Add("Stoped " + id);
            ipc.EVENT_RemoteControlSetPrompt += (code, message) => _events.Add($"SetPrompt {(Define.EvsanixErrorCode)code}");
            ipc.EVENT_RemoteControlGetPrompt += (code, show, message) => _events.Add($"GetPrompt {(Define.EvsanixErrorCode)code} {show}");
            ipc.EVENT_SendData += (code, message) => _events.Add($"SendData {(Define.EvsanixErrorCode)code}");
            ipc.EVENT_ReceiveData += (code, data) => _events.Add($"ReceiveData {data._int_value} {data._double_value} {data._bool_value} {data._string_value}");
        }

        public bool Setup(string pipeName, string authID, string authToken)
        {
            return IPC.SetupLocalPIPE(Crypto.AESEncrypt256(pipeName), Crypto.AESEncrypt256(authID), Crypto.AESEncrypt256(authToken));
        }

        /// <summary>Connects and signs in with the stand-in's own settings.</summary>
        public Peer SignedIn()
        {
            Assert.True(Setup(PipeName, AuthID, AuthToken));
            Assert.Equal("Connected", Next());
            Assert.Equal("Auth True", Next());
            return this;
        }

        public string Next()
        {
            Assert.True(_events.TryTake(out var e, 5000), "no event came");
            return e;
        }

        public void NoMore()
        {
            Assert.False(_events.TryTake(out var e, 500), "unexpected event " + e);
        }
    }

    public class IPCTests
    {
        [Fact]
        public void SetupConnectsAndSignsInOnlyWithTheRightSettings()
        {
            new Peer().SignedIn();

            var wrong = new Peer();
            Assert.True(wrong.Setup(wrong.PipeName, Peer.AuthID, "other"));
            Assert.Equal("Connected", wrong.Next());
            Assert.Equal("Auth False", wrong.Next());

            var plain = new Peer();
            Assert.False(plain.IPC.SetupLocalPIPE(plain.PipeName, Peer.AuthID, Peer.AuthToken));
            Assert.False(new Peer(serve: false).Setup("no-such-pipe", Peer.AuthID, Peer.AuthToken));
            plain.NoMore();
        }

        [Fact]
        public void RequestsBeforeSignInAreRefused()
        {
            var peer = new Peer();
            Assert.False(peer.IPC.GetDeviceInfo());
            Assert.False(peer.IPC.SendData(new _SEND_DATA()));
            Assert.False(peer.IPC.GetPromptControledPrompt());

            Assert.True(peer.Setup(peer.PipeName, Peer.AuthID, "other"));
            Assert.Equal("Connected", peer.Next());
            Assert.Equal("Auth False", peer.Next());
            Assert.True(peer.IPC.GetDeviceInfo());
            Assert.Equal("DeviceInfo UnInitialized  ", peer.Next());
        }

        [Fact]
        public void DeviceInfoAndItsChange()
        {
            var peer = new Peer().SignedIn();
            Assert.True(peer.IPC.GetDeviceInfo());
            Assert.Equal("DeviceInfo Success 100200300 pw1", peer.Next());

            peer.Service.Command("account 555666777 pw2");
            Assert.Equal("DeviceInfoChanged 555666777 pw2", peer.Next());
        }

        [Fact]
        public void VersionAndServerState()
        {
            var peer = new Peer().SignedIn();
            Assert.True(peer.IPC.GetEvsaNixVersion());
            Assert.Equal("Version " + typeof(EvsanixService.Service).Assembly.GetName().Version, peer.Next());

            peer.Service.Command("state 3");
            Assert.Equal("StateChanged 3", peer.Next());
            Assert.True(peer.IPC.GetEvsaNixServerState());
            Assert.Equal("State Success 3", peer.Next());
        }

        [Fact]
        public void RemoteControlSessionsAndTheirData()
        {
            var peer = new Peer().SignedIn();
            var data = new _SEND_DATA { _int_value = 1, _double_value = 0.5, _bool_value = true, _string_value = "x" };
            Assert.True(peer.IPC.SendData(data));
            Assert.Equal("SendData SessionNoExist", peer.Next());

            peer.Service.Command("start 777");
            Assert.Equal("Started 777", peer.Next());
            Assert.Equal("777", peer.IPC.DeviceIDControled);
            Assert.True(peer.IPC.SendData(data));
            Assert.Equal("SendData Success", peer.Next());

            peer.Service.Command("data 7 2.5 true two words");
            Assert.Equal("ReceiveData 7 2.5 True two words", peer.Next());

            peer.Service.Command("stop 777");
            Assert.Equal("Stoped 777", peer.Next());
            Assert.True(peer.IPC.SendData(data));
            Assert.Equal("SendData SessionNoExist", peer.Next());
            Assert.Equal(string.Empty, peer.IPC.DeviceIDControled);
        }

        [Fact]
        public void CloseRemoteControledEndsTheSession()
        {
            var peer = new Peer().SignedIn();
            peer.Service.Command("start 888");
            Assert.Equal("Started 888", peer.Next());

            Assert.False(peer.IPC.ClosRemoteControled(string.Empty));
            Assert.True(peer.IPC.ClosRemoteControled("888"));
            Assert.Equal("Stoped 888", peer.Next());
        }

        [Fact]
        public void PromptKeepsTheValueThatWasSet()
        {
            var peer = new Peer().SignedIn();
            foreach (var show in new[] { true, false })
            {
                Assert.True(peer.IPC.SetRemoteControledPrompt(show));
                Assert.Equal("SetPrompt Success", peer.Next());
                Assert.True(peer.IPC.GetPromptControledPrompt());
                Assert.Equal("GetPrompt Success " + show, peer.Next());
            }
        }

        [Fact]
        public void CloseLocalPipeDisconnectsOnce()
        {
            var peer = new Peer().SignedIn();
            peer.IPC.CloseLocalPIPE();
            Assert.Equal("Disconnected", peer.Next());
            peer.NoMore();
            Assert.False(peer.IPC.GetDeviceInfo());
        }
    
        [Fact]
        public void TheServiceExitingDisconnectsOnce()
        {
            var peer = new Peer(serve: false);
            var start = new ProcessStartInfo("mono", string.Join(" ", typeof(EvsanixService.Service).Assembly.Location, peer.PipeName, Peer.AuthID, Peer.AuthToken, Peer.DeviceID, Peer.DevicePassword))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (var service = Process.Start(start))
            {
                Thread.Sleep(1000);
                peer.SignedIn();
                service.StandardInput.Close();
                Assert.True(service.WaitForExit(5000));
            }
            Assert.Equal("Disconnected", peer.Next());
            peer.NoMore();
        }
    }
}
