using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace EvnoLix
{
    public class BaseIPC
    {
        protected BaseIPC()
        {
            m_localPIPE = null;
            m_isAuthLcoalIPC = false;
        }

        public bool SetupLocalPIPE(string encryptPipeName, 
            string encryptAuthID, 
            string encryptAuthToken, 
            string logFilePath = null,
            string logLevel = "INFO")
        {
            if (!string.IsNullOrEmpty(logFilePath))
            {
                Log.Init(logFilePath, logLevel);
            }

            string pipeName = Crypto.AESDecrypt256(encryptPipeName);
            string authID = Crypto.AESDecrypt256(encryptAuthID);
            string authToken = Crypto.AESDecrypt256(encryptAuthToken);

            if (string.IsNullOrEmpty(pipeName) ||
                string.IsNullOrEmpty(authID) ||
                string.IsNullOrEmpty(authToken)) {
                Log.ERROR(ba.bj.L());
                return false;
            }

            CloseLocalPIPE();

            m_localPIPE = new PIPE();
            m_localPIPE.EventConnected += OnConnectedLocalIPC;
            m_localPIPE.EventDisconnted += OnDisconnectdLocalIPC;
            m_localPIPE.EventDataReceived += OnReceiveDataLocalIPC;

            if(!m_localPIPE.Connect(pipeName, 3000))
            {
                Log.ERROR(ba.bj.l());

                return false;
            }

            try
            {
                JObject authRequest = JObject.FromObject(new _IPC_AUTH_RQ<string, string>(authID, authToken));
                JObject requestMessage = JObject.FromObject(new _IPC_SEND_MESSAGE<string, JObject>(ba.bj.M(), authRequest));
                string writeJsonFormat = requestMessage.ToString(Formatting.None);

                if (!m_localPIPE.WriteStream(writeJsonFormat))
                {
                    Log.ERROR(ba.bj.m());

                    return false;
                }
            }
            catch(Exception e)
            {
                Log.ERROR(ba.bj.N() + e.ToString());
                return false;
            }

            Log.INFO(ba.bj.n());
            return true;
        }

        public void CloseLocalPIPE()
        {
            if ( m_localPIPE != null && m_localPIPE.IsConnected())
            {
                m_localPIPE.Disconnect();
            }

            m_isAuthLcoalIPC = false;
            m_localPIPE = null;
        }
        public virtual bool SendData(_SEND_DATA data)
        {
            return false;
        }
        public bool GetDeviceInfo()
        {
            if (m_localPIPE == null || !m_localPIPE.IsConnected())
            {
                Log.ERROR(ba.bj.O());
                return false;
            }

            try
            {
                JObject deviceInfo = new JObject();
                JObject requestMessage = JObject.FromObject(new _IPC_SEND_MESSAGE<string, JObject>(ba.bj.o(), deviceInfo));
                string writeJsonFormat = requestMessage.ToString(Formatting.None);

                if (!m_localPIPE.WriteStream(writeJsonFormat))
                {
                    Log.ERROR(ba.bj.P());
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.ERROR(ba.bj.p() + e.ToString());
                return false;
            }

            Log.INFO(ba.bj.Q());
            return true;
        }
        public bool GetEvsaNixVersion()
        {
            if (m_localPIPE == null || !m_localPIPE.IsConnected())
            {
                Log.ERROR(ba.bj.q());
                return false;
            }

            try
            {
                JObject evsanixVersion = new JObject();
                JObject requestMessage = JObject.FromObject(new _IPC_SEND_MESSAGE<string, JObject>(ba.bj.R(), evsanixVersion));
                string writeJsonFormat = requestMessage.ToString(Formatting.None);

                if (!m_localPIPE.WriteStream(writeJsonFormat))
                {
                    Log.ERROR(ba.bj.r());
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.ERROR(ba.bj.S() + e.ToString());
                return false;
            }

            Log.INFO(ba.bj.s());
            return true;
        }
        public bool GetEvsaNixServerState()
        {
            if (m_localPIPE == null || !m_localPIPE.IsConnected())
            {
                Log.ERROR(ba.bj.T());
                return false;
            }

            try
            {
                JObject evsanixConnectionState = new JObject();
                JObject requestMessage = JObject.FromObject(new _IPC_SEND_MESSAGE<string, JObject>(ba.bj.t(), evsanixConnectionState));
                string writeJsonFormat = requestMessage.ToString(Formatting.None);

                if (!m_localPIPE.WriteStream(writeJsonFormat))
                {
                    Log.ERROR(ba.bj.U());
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.ERROR(ba.bj.u() + e.ToString());
                return false;
            }

            Log.INFO(ba.bj.V());
            return true;
        }

        protected virtual void OnConnectedLocalIPC()
        {
            EVENT_ConnectedLocalIPC?.Invoke();
        }
        protected virtual void OnDisconnectdLocalIPC()
        {
            EVENT_DisconnectedLocalIPC?.Invoke();

            m_isAuthLcoalIPC = false;
        }
        protected virtual void OnReceiveDataLocalIPC(string recvData)
        {
            try
            {
                JObject recvJson = JObject.Parse(recvData);
                if (!recvJson.ContainsKey(ba.bj.v()))
                {
                    Log.WARN(string.Format(ba.bj.W(), recvJson.ToString(Formatting.Indented)));
                    return;
                }

                string keyName = recvJson[ba.bj.v()].ToString();
                int resultCode = -999;
                if (recvJson.ContainsKey(ba.bj.w()))
                {
                    resultCode = recvJson[ba.bj.w()].ToObject<int>();
                }

                string errorMessage = string.Empty;
                if (recvJson.ContainsKey(ba.bj.X()))
                {
                    errorMessage = recvJson[ba.bj.X()].ToString();
                }

                if (keyName == ba.bj.M()) {
                    m_isAuthLcoalIPC = false;
                    if (resultCode == (int)Define.EvsanixErrorCode.Success)
                    {
                        m_isAuthLcoalIPC = true;
                    }

                    EVENT_AuthCompleted?.Invoke(m_isAuthLcoalIPC);
                }
                else if (keyName == ba.bj.o()) {
                    string deviceID = string.Empty;
                    string password = string.Empty;
                    if (resultCode == (int)Define.EvsanixErrorCode.Success &&
                        recvJson.ContainsKey(ba.bj.y()))
                    {
                        JObject deviceInfo = recvJson[ba.bj.y()].ToObject<JObject>();
                        deviceID = deviceInfo[ba.bj.Z()].ToString();
                        password = deviceInfo[ba.bj.z()].ToString();
                    }

                    EVENT_DeviceInfo?.Invoke(resultCode, deviceID, password);
                }
                else if (keyName == ba.bj.x())
                {
                    if (!recvJson.ContainsKey(ba.bj.y()))
                    {
                        return;
                    }

                    JObject deviceInfo = recvJson[ba.bj.y()].ToObject<JObject>();
                    string deviceID = deviceInfo[ba.bj.Z()].ToString();
                    string password = deviceInfo[ba.bj.z()].ToString();

                    EVENT_DeviceInfoChanged?.Invoke(deviceID, password);
                }
                else if (keyName == ba.bj.t())
                {
                    if (!recvJson.ContainsKey(ba.bj.y()))
                    {
                        return;
                    }

                    JObject evsanixConnectionState = recvJson[ba.bj.y()].ToObject<JObject>();
                    int code = evsanixConnectionState[ba.bj.aA()].ToObject<int>();

                    EVENT_EvsaNixConnectionState?.Invoke(resultCode, errorMessage, code);
                }
                else if (keyName == ba.bj.Y())
                {
                    if (!recvJson.ContainsKey(ba.bj.y()))
                    {
                        return;
                    }

                    JObject evsanixConnStateChanged = recvJson[ba.bj.y()].ToObject<JObject>();
                    int code = evsanixConnStateChanged[ba.bj.aA()].ToObject<int>();

                    EVENT_EvsaNixConnectStateChanged?.Invoke(code);
                }
                else if (keyName == ba.bj.R())
                {
                    if (recvJson.ContainsKey(ba.bj.y()))
                    {
                        JObject versionInfo = recvJson[ba.bj.y()].ToObject<JObject>();
                        string version = versionInfo[ba.bj.aa()].ToString();

                        EVENT_EvsaNixVersion?.Invoke(version);
                    }
                }
            }
            catch (Exception e)
            {
                Log.ERROR(ba.bj.aB() + e.ToString());
            }
        }

        #region EVENT FOR SERVICE
        // IPC Local
        public event IPCLocalConnected EVENT_ConnectedLocalIPC;
        public event IPCLocalDisconnected EVENT_DisconnectedLocalIPC;
        public event IPCLocalAuthCompleted EVENT_AuthCompleted;
        public event IPCDeviceInfo EVENT_DeviceInfo;
        public event IPCDeviceInfoChanged EVENT_DeviceInfoChanged;

        // EvsaNix State
        public event EvsaNixConnectState EVENT_EvsaNixConnectionState;
        public event EvsaNixConnectStateChanged EVENT_EvsaNixConnectStateChanged;
        public event EvsaNixVersion EVENT_EvsaNixVersion;
        #endregion

        public bool isAuthLocalIPC
        {
            get
            {
                return m_isAuthLcoalIPC;
            }
        }
        protected PIPE m_localPIPE;
        protected bool m_isAuthLcoalIPC;
    }
}
