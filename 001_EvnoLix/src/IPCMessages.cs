using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvnoLix
{
    /// <summary>
    /// A request to the local IPC: its event and its data.
    /// </summary>
    public class _IPC_SEND_MESSAGE<T1, T2>
    {
        public _IPC_SEND_MESSAGE(T1 evt, T2 data)
        {
            Event = evt;
            Data = data;
        }

        [JsonProperty(IPCConst.JK_EVENT)]
        public T1 Event { get; set; }

        [JsonProperty(IPCConst.JK_DATA)]
        public T2 Data { get; set; }
    }

    /// <summary>
    /// The data of the auth request: the ID and token the local IPC signs in with.
    /// </summary>
    public class _IPC_AUTH_RQ<T1, T2>
    {
        public _IPC_AUTH_RQ(T1 id, T2 token)
        {
            ID = id;
            Token = token;
        }

        public T1 ID { get; set; }
        public T2 Token { get; set; }
    }

    /// <summary>
    /// Data holding a device ID.
    /// </summary>
    public class JsonP1
    {
        public JsonP1(string deviceID)
        {
            DeviceID = deviceID;
        }

        [JsonProperty(IPCConst.JK_DEVICEID)]
        public string DeviceID { get; set; }
    }

    /// <summary>
    /// A request with its event and data.
    /// </summary>
    public class JsonP2 : _IPC_SEND_MESSAGE<string, JObject>
    {
        public JsonP2(string evt, JObject data) : base(evt, data) { }
    }

    /// <summary>
    /// A request with its event, the device ID it is for, and data.
    /// </summary>
    public class JsonP3 : JsonP2
    {
        public JsonP3(string evt, string deviceID, JObject data) : base(evt, data)
        {
            DeviceID = deviceID;
        }

        [JsonProperty(IPCConst.JK_DEVICEID)]
        public string DeviceID { get; set; }
    }

    /// <summary>
    /// Data holding the prompt value (JV_PROMPT_SHOW or JV_PROMPT_HIDE).
    /// </summary>
    public class JsonP4
    {
        public JsonP4(string prompt)
        {
            Prompt = prompt;
        }

        [JsonProperty(IPCConst.JK_PROMPT)]
        public string Prompt { get; set; }
    }
}
