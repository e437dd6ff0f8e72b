/*
 * Wraps Serilog's static Log.Logger: Init builds a daily file logger whose minimum level is chosen
 * from a string, and each level method forwards one message. Init must run first for the wrappers'
 * output to reach the file.
 */
using System;
using System.IO;
using Serilog;
using App.Text;

namespace BeltaTia
{
    internal class Logger
    {
        /// <summary>
        /// 로거 초기화
        /// </summary>
        /// <param name="log_full_file_path">로그 파일 전체 경로</param>
        /// <param name="level">로그 수준</param>
        internal static bool Init(string log_full_file_path, string level = "INFO")
        {
            #region Logger init
            // Returns false without touching Log.Logger when no path is given; the same happens
            // when the folder cannot be created.
            if (string.IsNullOrEmpty(log_full_file_path)) return false;

            var log_path = Path.GetDirectoryName(log_full_file_path);

            try
            {
                if (!Directory.Exists(log_path))
                {
                    Directory.CreateDirectory(log_path);
                }
            }
            catch (Exception) { return false; }

            LoggerConfiguration log_config = null;
            // The input is upper-cased before it is compared to the table entries, and a level
            // that matches none of them falls back to Verbose.
            var upper_level = level.ToUpper();
            if (upper_level == StringTable.GetString40()) log_config = new LoggerConfiguration().MinimumLevel.Verbose();
            else if (upper_level == StringTable.GetString24()) log_config = new LoggerConfiguration().MinimumLevel.Debug();
            else if (upper_level == StringTable.GetString16()) log_config = new LoggerConfiguration().MinimumLevel.Information();
            else if (upper_level == StringTable.GetString41()) log_config = new LoggerConfiguration().MinimumLevel.Warning();
            else if (upper_level == StringTable.GetString42()) log_config = new LoggerConfiguration().MinimumLevel.Error();
            else if (upper_level == StringTable.GetString43()) log_config = new LoggerConfiguration().MinimumLevel.Fatal();
            else log_config = new LoggerConfiguration().MinimumLevel.Verbose();

            // Replaces the global logger, so every wrapper below writes through this configuration
            // from now on.
            Log.Logger = log_config
                .WriteTo.File(log_full_file_path, 
                                outputTemplate: StringTable.GetString44(), 
                                retainedFileCountLimit: 31,
                                rollingInterval: RollingInterval.Day, 
                                fileSizeLimitBytes: 1024 * 1024 * 1024)
                .CreateLogger();

            #endregion

            return true;
        }

        internal static void VERBOSE(string message)
        {
            // Each wrapper checks for a null logger first, so a call made when no logger is
            // assigned is dropped.
            if (Log.Logger == null) return;

            Log.Logger.Verbose(message);
        }

        internal static void DEBUG(string message)
        {
            if (Log.Logger == null) return;

            Log.Logger.Debug(message);
        }

        internal static void INFO(string message)
        {
            if (Log.Logger == null) return;

            Log.Logger.Information(message);
        }

        internal static void WARN(string message)
        {
            if (Log.Logger == null) return;

            Log.Logger.Warning(message);
        }

        internal static void ERROR(string message)
        {
            if (Log.Logger == null) return;

            Log.Logger.Error(message);
        }

        internal static void FATAL(string message)
        {
            if (Log.Logger == null) return;

            Log.Logger.Fatal(message);
        }
    }
}
