// What a caller of EvnoLix writes: connect to the remote-support service's local pipe with
// encrypted settings, print every event, make each request, and read the service's INI settings.
// Run: mono EvnoLixExample.exe PIPE AUTH_ID AUTH_TOKEN; it prints events until Enter is pressed.
using System;
using System.Threading;
using EvnoLix;

class Example
{
    static void Main(string[] args)
    {
        var ipc = new ServerIPC();
        var disconnected = new ManualResetEvent(false);
        ipc.EVENT_ConnectedLocalIPC += () => Console.WriteLine(nameof(ipc.EVENT_ConnectedLocalIPC));
        ipc.EVENT_DisconnectedLocalIPC += () => { Console.WriteLine(nameof(ipc.EVENT_DisconnectedLocalIPC)); disconnected.Set(); };
        ipc.EVENT_AuthCompleted += auth => Console.WriteLine($"{nameof(ipc.EVENT_AuthCompleted)} {auth}");
        ipc.EVENT_DeviceInfo += (code, id, password) => Console.WriteLine($"{nameof(ipc.EVENT_DeviceInfo)} {(Define.EvsanixErrorCode)code} {id} {password}");
        ipc.EVENT_DeviceInfoChanged += (id, password) => Console.WriteLine($"{nameof(ipc.EVENT_DeviceInfoChanged)} {id} {password}");
        ipc.EVENT_EvsaNixVersion += version => Console.WriteLine($"{nameof(ipc.EVENT_EvsaNixVersion)} {version}");
        ipc.EVENT_EvsaNixConnectionState += (code, message, state) => Console.WriteLine($"{nameof(ipc.EVENT_EvsaNixConnectionState)} {(Define.EvsanixErrorCode)code} {(Define.EvsanixConnectState)state}");
        ipc.EVENT_EvsaNixConnectStateChanged += state => Console.WriteLine($"{nameof(ipc.EVENT_EvsaNixConnectStateChanged)} {(Define.EvsanixConnectState)state}");
        ipc.EVENT_RemoteControlStarted += id => Console.WriteLine($"{nameof(ipc.EVENT_RemoteControlStarted)} {id}");
        ipc.EVENT_RemoteControlStoped += id => Console.WriteLine($"{nameof(ipc.EVENT_RemoteControlStoped)} {id}");
        ipc.EVENT_RemoteControlSetPrompt += (code, message) => Console.WriteLine($"{nameof(ipc.EVENT_RemoteControlSetPrompt)} {(Define.EvsanixErrorCode)code}");
        ipc.EVENT_RemoteControlGetPrompt += (code, show, message) => Console.WriteLine($"{nameof(ipc.EVENT_RemoteControlGetPrompt)} {(Define.EvsanixErrorCode)code} {show}");
        ipc.EVENT_SendData += (code, message) => Console.WriteLine($"{nameof(ipc.EVENT_SendData)} {(Define.EvsanixErrorCode)code}");
        ipc.EVENT_ReceiveData += (code, data) => Console.WriteLine($"{nameof(ipc.EVENT_ReceiveData)} {data._int_value} {data._double_value} {data._bool_value} {data._string_value}");

        if (!ipc.SetupLocalPIPE(Crypto.AESEncrypt256(args[0]), Crypto.AESEncrypt256(args[1]), Crypto.AESEncrypt256(args[2])))
            return;

        ipc.GetDeviceInfo();
        ipc.GetEvsaNixVersion();
        ipc.GetEvsaNixServerState();
        ipc.SetRemoteControledPrompt(true);
        ipc.GetPromptControledPrompt();

        Config.SetFPS(Define.EvsanixUseConfig.Custom, 30);
        Config.SetResolution(Define.EvsanixUseConfig.Client);
        Config.SetRemoteToolbarVisiable(true);
        Console.WriteLine($"{nameof(Config.GetFPS)} {Config.GetFPS()} {nameof(Config.GetResolution)} {Config.GetResolution()} {nameof(Config.GetRemoteToolbarVisible)} {Config.GetRemoteToolbarVisible()}");

        // The service's own messages (its typed lines) arrive here until Enter; then data is sent
        // to the session it last started and that session is closed. A second Enter closes the pipe.
        Console.ReadLine();
        ipc.SendData(new _SEND_DATA { _int_value = 1, _double_value = 2.5, _bool_value = true, _string_value = nameof(ipc.SendData) });
        if (ipc.DeviceIDControled.Length > 0)
            ipc.ClosRemoteControled(ipc.DeviceIDControled);
        Console.ReadLine();
        ipc.CloseLocalPIPE();
        disconnected.WaitOne(3000);
    }
}
