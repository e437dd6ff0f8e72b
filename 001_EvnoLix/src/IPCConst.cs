namespace EvnoLix
{
    /// <summary>
    /// Keys and values of the local IPC messages, and ServerIPC's log messages (wording empty).
    /// </summary>
    public static class IPCConst
    {
        public const string JK_EVENT = "event";
        public const string JK_ERROR = "error";
        public const string JK_DESCRIPTION = "description";
        public const string JK_DATA = "data";
        public const string JK_DEVICEID = "device_id";
        public const string JK_PROMPT = "prompt";
        public const string JK_REMOTESTARTED = "remote_started";
        public const string JK_INT = "int";
        public const string JK_DOUBLE = "double";
        public const string JK_BOOL = "bool";
        public const string JK_STRING = "string";
        public const string JV_PROMPT_SHOW = "show";
        public const string JV_PROMPT_HIDE = "hide";

        public const string JK_LOCALIPC_REMOTECONTROLSEND = "remote_control_send";
        public const string JK_LOCALIPC_REMOTECONTROLCLOSE = "remote_control_close";
        public const string JK_LOCALIPC_REMOTECONTROLSTARTED = "remote_control_started";
        public const string JK_LOCALIPC_REMOTECONTROLEDSTARTED = "remote_controled_started";
        public const string JK_LOCALIPC_REMOTECONTROLEDSTOPED = "remote_controled_stoped";
        public const string JK_LOCALIPC_SETREMOTECONTROLEDPROMPT = "set_remote_controled_prompt";
        public const string JK_LOCALIPC_GETPROMPTCONTROLED = "get_prompt_controled";

        public const string ER116 = "";
        public const string ER117 = "";
        public const string ER118 = "";
        public const string ER119 = "";
        public const string IN120 = "{0}";
        public const string ER121 = "";
        public const string ER122 = "";
        public const string ER123 = "";
        public const string IN124 = "";
        public const string ER125 = "";
        public const string ER126 = "";
        public const string ER127 = "";
        public const string IN128 = "";
        public const string ER129 = "";
        public const string ER130 = "";
        public const string ER131 = "";
        public const string IN132 = "";
        public const string WA133 = "{0}";
        public const string WA134 = "";
        public const string IN135 = "{0}";
        public const string WA136 = "";
        public const string IN137 = "{0}";
        public const string ER138 = "";
    }

    /// <summary>
    /// PIPE's pipe server: the local machine.
    /// </summary>
    public static class PIPECONST
    {
        public const string PIPE_SERVER_NAME = ".";
    }

    /// <summary>
    /// PIPE's log messages (wording empty).
    /// </summary>
    public static class PIPELOG
    {
        public const string ER236 = "";
        public const string ER237 = "";
        public const string WA238 = "";
        public const string ER239 = "";
        public const string ER240 = "";
        public const string ER241 = "";
        public const string ER242 = "";
    }
}
