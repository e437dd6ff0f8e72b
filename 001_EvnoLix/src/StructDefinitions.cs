/*
 * Structs laid out sequentially to match native memory carry video quality figures and exchanged
 * values, alongside two callback delegate types.
 */
using System.Runtime.InteropServices;

namespace EvnoLix
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct _VIDEO_INFO
    {
        public double _lost_rate;
        public double _encode_bitrate;
        public double _est_bw;
        public double _rtt;
        public double _encode_fps;
        public double _time_stamp;
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct _SEND_DATA
    {
        public int _int_value;
        public double _double_value;
        /// <summary>
        /// Without MarshalAs, a struct bool field marshals as a 4-byte Win32 BOOL.
        /// </summary>
        public bool _bool_value;
        /// <summary>
        /// The string is embedded inline as a fixed 256-character buffer, so longer strings are
        /// truncated when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string _string_value;
    }

    public delegate void PipeConnectionHandler();
    public delegate void PileMessageHandler(string message);
}
