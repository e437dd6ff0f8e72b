namespace App.Text
{
    /// <summary>
    /// The service's string holder. Names, file names, log levels, the log template and formats
    /// carry the values the jobs need; the wording of messages stays empty.
    /// </summary>
    internal static class StringTable
    {
        // Log levels.
        internal static string GetString40() { return "VERBOSE"; }
        internal static string GetString24() { return "DEBUG"; }
        internal static string GetString16() { return "INFO"; }
        internal static string GetString41() { return "WARN"; }
        internal static string GetString42() { return "ERROR"; }
        internal static string GetString43() { return "FATAL"; }

        // Names and file names.
        internal static string GetString22() { return "EvsanixService"; }
        internal static string GetString39() { return "BeltaTia"; }
        internal static string GetString23() { return "BeltaTia.log"; }
        internal static string GetString48() { return "Application"; }
        internal static string GetString49() { return "BeltaTia.ini"; }
        internal static string GetString50() { return "Settings"; }
        internal static string GetString51() { return "logs"; }
        internal static string GetString52() { return @"SOFTWARE\Depplink\Agent"; }

        // Formats.
        internal static string GetString44() { return "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}"; }
        internal static string GetString25() { return "{0}"; }
        internal static string GetString34() { return "{0}"; }
        internal static string GetString35() { return "{0} {1}"; }
        internal static string GetString38() { return "{0} {1} {2}"; }
        internal static string GetString53() { return "{0} {1} {2}"; }
        internal static string GetString46() { return string.Empty; }
        internal static string GetString47() { return string.Empty; }
        internal static string GetString75() { return string.Empty; }

        // Messages.
        internal static string GetString26() { return string.Empty; }
        internal static string GetString27() { return string.Empty; }
        internal static string GetString28() { return string.Empty; }
        internal static string GetString29() { return string.Empty; }
        internal static string GetString30() { return string.Empty; }
        internal static string GetString31() { return string.Empty; }
        internal static string GetString32() { return string.Empty; }
        internal static string GetString33() { return string.Empty; }
        internal static string GetString36() { return string.Empty; }
        internal static string GetString37() { return string.Empty; }
        internal static string GetString45() { return string.Empty; }
    }
}
