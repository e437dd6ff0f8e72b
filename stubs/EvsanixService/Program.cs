// Stand-in for the remote-support service that owns the local pipe (see DESIGN.md, "Local IPC
// messages"). It serves PIPE's frames on the named pipe given on its command line, answers each
// request from its own state, and sends the service's own messages for lines typed on its
// standard input: start DEVICE, stop DEVICE, data INT DOUBLE BOOL TEXT, account ID PASSWORD,
// state N. It prints each message it receives and sends, and serves one client at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using EvnoLix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvsanixService
{
    public class Service
    {
        readonly string _pipeName, _authID, _authToken;
        string _deviceID, _devicePassword, _prompt = IPCConst.JV_PROMPT_HIDE;
        int _state = (int)Define.EvsanixConnectState.Disconnected;
        readonly HashSet<string> _sessions = new HashSet<string>();
        readonly object _lock = new object();
        NamedPipeServerStream _client;
        bool _authed;

        public Service(string pipeName, string authID, string authToken, string deviceID, string devicePassword)
        {
            _pipeName = pipeName;
            _authID = authID;
            _authToken = authToken;
            _deviceID = deviceID;
            _devicePassword = devicePassword;
        }

        /// <summary>Serves clients one after another until the process ends.</summary>
        public void Serve()
        {
            while (true)
            {
                using (var pipe = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                {
                    pipe.WaitForConnection();
                    lock (_lock)
                    {
                        _client = pipe;
                        _authed = false;
                    }
                    var reader = new BinaryReader(pipe);
                    try
                    {
                        while (true)
                        {
                            reader.ReadInt32();
                            Receive(Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadInt32())));
                        }
                    }
                    catch (IOException) { }
                    lock (_lock) _client = null;
                }
            }
        }

        void Receive(string text)
        {
            Console.WriteLine("<< " + text);
            var request = JObject.Parse(text);
            var evt = (string)request[IPCConst.JK_EVENT];
            var data = request[IPCConst.JK_DATA] as JObject;
            var code = Define.EvsanixErrorCode.Success;
            JObject answer = null;
            lock (_lock)
            {
                if (evt == ba.bj.M())
                {
                    var auth = data.ToObject<_IPC_AUTH_RQ<string, string>>();
                    _authed = auth.ID == _authID && auth.Token == _authToken;
                    code = _authed ? Define.EvsanixErrorCode.Success : Define.EvsanixErrorCode.ParameterInvalid;
                }
                else if (!_authed)
                    code = Define.EvsanixErrorCode.UnInitialized;
                else if (evt == ba.bj.o())
                    answer = Account();
                else if (evt == ba.bj.R())
                    answer = new JObject { [ba.bj.aa()] = typeof(Service).Assembly.GetName().Version.ToString() };
                else if (evt == ba.bj.t())
                    answer = new JObject { [ba.bj.aA()] = _state };
                else if (evt == IPCConst.JK_LOCALIPC_SETREMOTECONTROLEDPROMPT)
                    _prompt = (string)data[IPCConst.JK_PROMPT];
                else if (evt == IPCConst.JK_LOCALIPC_GETPROMPTCONTROLED)
                    answer = new JObject { [IPCConst.JK_PROMPT] = _prompt };
                else if (evt == IPCConst.JK_LOCALIPC_REMOTECONTROLSEND)
                    code = _sessions.Contains((string)request[IPCConst.JK_DEVICEID]) ? Define.EvsanixErrorCode.Success : Define.EvsanixErrorCode.SessionNoExist;
                else if (evt == IPCConst.JK_LOCALIPC_REMOTECONTROLCLOSE && _sessions.Contains((string)data[IPCConst.JK_DEVICEID]))
                {
                    Command("stop " + data[IPCConst.JK_DEVICEID]);
                    return;
                }
                else
                    code = Define.EvsanixErrorCode.SessionNoExist;
            }
            var reply = new JObject { [IPCConst.JK_EVENT] = evt, [IPCConst.JK_ERROR] = (int)code };
            if (answer != null)
                reply[IPCConst.JK_DATA] = answer;
            Send(reply);
        }

        JObject Account()
        {
            return new JObject { [ba.bj.Z()] = _deviceID, [ba.bj.z()] = _devicePassword };
        }

        /// <summary>Sends the service's own message for one line of standard input.</summary>
        public void Command(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
            var message = new JObject();
            lock (_lock)
            {
                switch (words.FirstOrDefault())
                {
                    case "start":
                        _sessions.Add(words[1]);
                        message[IPCConst.JK_EVENT] = IPCConst.JK_LOCALIPC_REMOTECONTROLEDSTARTED;
                        message[IPCConst.JK_DATA] = new JObject { [IPCConst.JK_DEVICEID] = words[1] };
                        break;
                    case "stop":
                        _sessions.Remove(words[1]);
                        message[IPCConst.JK_EVENT] = IPCConst.JK_LOCALIPC_REMOTECONTROLEDSTOPED;
                        message[IPCConst.JK_DATA] = new JObject { [IPCConst.JK_DEVICEID] = words[1] };
                        break;
                    case "data":
                        message[IPCConst.JK_EVENT] = IPCConst.JK_LOCALIPC_REMOTECONTROLSTARTED;
                        message[IPCConst.JK_REMOTESTARTED] = true;
                        message[IPCConst.JK_ERROR] = (int)Define.EvsanixErrorCode.Success;
                        message[IPCConst.JK_DATA] = new JObject
                        {
                            [IPCConst.JK_INT] = int.Parse(words[1]),
                            [IPCConst.JK_DOUBLE] = double.Parse(words[2], CultureInfo.InvariantCulture),
                            [IPCConst.JK_BOOL] = bool.Parse(words[3]),
                            [IPCConst.JK_STRING] = words[4],
                        };
                        break;
                    case "account":
                        _deviceID = words[1];
                        _devicePassword = words[2];
                        message[IPCConst.JK_EVENT] = ba.bj.x();
                        message[IPCConst.JK_DATA] = Account();
                        break;
                    case "state":
                        _state = int.Parse(words[1]);
                        message[IPCConst.JK_EVENT] = ba.bj.Y();
                        message[IPCConst.JK_DATA] = new JObject { [ba.bj.aA()] = _state };
                        break;
                    default:
                        Console.WriteLine("? start DEVICE | stop DEVICE | data INT DOUBLE BOOL TEXT | account ID PASSWORD | state N");
                        return;
                }
            }
            Send(message);
        }

        void Send(JObject message)
        {
            var text = message.ToString(Formatting.None);
            var bytes = Encoding.Unicode.GetBytes(text);
            lock (_lock)
            {
                if (_client == null)
                    return;
                var frame = BitConverter.GetBytes(text.Length).Concat(BitConverter.GetBytes(bytes.Length)).Concat(bytes).ToArray();
                _client.Write(frame, 0, frame.Length);
                _client.Flush();
            }
            Console.WriteLine(">> " + text);
        }

        static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.WriteLine("usage: EvsanixService.exe PIPE AUTH_ID AUTH_TOKEN DEVICE_ID DEVICE_PASSWORD");
                return 1;
            }
            var service = new Service(args[0], args[1], args[2], args[3], args[4]);
            new Thread(service.Serve) { IsBackground = true }.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try { service.Command(line); }
                catch (Exception e) { Console.WriteLine(e.Message); }
            }
            return 0;
        }
    }
}
