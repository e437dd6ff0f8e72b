namespace ba
{
    using EvnoLix;

    /// <summary>
    /// The library's string holder. Keys, names and formats carry the values the jobs need; the
    /// wording of log messages stays empty.
    /// </summary>
    public static class bj
    {
        // Config: INI file, sections, keys and the host-name key format.
        public static string h() { return "evsanix.ini"; }
        public static string E() { return "Toolbar"; }
        public static string e() { return "Hide"; }
        public static string F() { return "Video"; }
        public static string f() { return "FPS"; }
        public static string G() { return "Resolution"; }
        public static string g() { return "HostName"; }
        public static string H() { return "{0}"; }

        // Crypto: a 32-byte key, a 16-byte IV and the two-digit hex format.
        public static string K() { return "3f9c1e7a5b2d4c8e0a6f1b3d5e7c9a2b"; }
        public static string k() { return "7d2a9e4c1b6f3a8d"; }
        public static string aJ() { return "x2"; }
        public static string d() { return string.Empty; }

        // Local IPC events and keys.
        public static string v() { return IPCConst.JK_EVENT; }
        public static string w() { return IPCConst.JK_ERROR; }
        public static string X() { return IPCConst.JK_DESCRIPTION; }
        public static string y() { return IPCConst.JK_DATA; }
        public static string Z() { return IPCConst.JK_DEVICEID; }
        public static string z() { return "password"; }
        public static string aa() { return "version"; }
        public static string aA() { return "state"; }
        public static string M() { return "auth"; }
        public static string o() { return "device_info"; }
        public static string x() { return "device_info_changed"; }
        public static string R() { return "version_info"; }
        public static string t() { return "server_state"; }
        public static string Y() { return "server_state_changed"; }

        // Log levels that Log.Init takes; any other gives Information.
        public static string ab() { return "VERBOSE"; }
        public static string ac() { return "DEBUG"; }
        public static string ad() { return "WARN"; }
        public static string ae() { return "ERROR"; }
        public static string af() { return "FATAL"; }

        // Log messages.
        public static string W() { return "{0}"; }
        public static string I() { return string.Empty; }
        public static string i() { return string.Empty; }
        public static string J() { return string.Empty; }
        public static string j() { return string.Empty; }
        public static string L() { return string.Empty; }
        public static string l() { return string.Empty; }
        public static string m() { return string.Empty; }
        public static string N() { return string.Empty; }
        public static string n() { return string.Empty; }
        public static string O() { return string.Empty; }
        public static string P() { return string.Empty; }
        public static string p() { return string.Empty; }
        public static string Q() { return string.Empty; }
        public static string q() { return string.Empty; }
        public static string r() { return string.Empty; }
        public static string S() { return string.Empty; }
        public static string s() { return string.Empty; }
        public static string T() { return string.Empty; }
        public static string U() { return string.Empty; }
        public static string u() { return string.Empty; }
        public static string V() { return string.Empty; }
        public static string aB() { return string.Empty; }
    }
}
