using Newtonsoft.Json.Linq;

namespace EvnoLix
{
    public class Define
    {
        public Define() { }

        public enum EvsanixCustomMessageID
        {
            Option =101,
            Language=800,
        }
        public enum EvsanixUseConfig
        {
            KeepHost = 0,
            Client,
            Custom
        }
        public enum EvsanixOption
        {
            ScreenOriginalSize = 257,
            FullScreen = 258,
            BlackScreen = 259,
            VideoLossless = 260,
            VideoBitrate = 261,
        }
        public enum EvsanixErrorCode
        {
            Success = 0,
            UnInitialized = 1000,
            Initialized = 1001,
            ParameterInvalid = 1002,
            SessionNoExist = 1003,
            SessionExist = 1004,
            Inner = 1005,
            LicenseInvalid = 1007,
            NoDisplay = 1100,
            DeviceNotExist = 1101
        }
        public enum EvsanixEventInfo
        {
            Undefine = -1,
            QDeskServerConnect = 0,
            SignalConnect = 1,
            P2PConnect = 2,
            AuthSuccess = 3,
            VideoCreated = 4,
            FirstVideoRender = 5,
            StreamStop = 6,
            P2PDisconnect = 7,
            QDeskServerDisconnect = 8,
            QDeskServerReconnect = 9,
            AuthFailed = 10,
        }
        public enum EvsanixMicrophoneError
        {
            Normal = 0,
            CreateContext = 1,
            ConnectBackend = 2,
            SelectDevice = 3,
            GetDevice = 4,
            CreateStream = 5,
            OpenStream = 6,
            StartStream = 7,
            RingBuffer = 8,
            Opus = 9,
            Unknown = 10,
        }
        public enum EvsanixConnectState
        {
            Disconnected = 0,
            Connected,
            Registered,
            Onlined,
            Logined,
        }
        public enum EvsanixAction
        {
            Initialize = 0,
            CreateClient,
            Connect,
            Microphone
        }
    }


}
