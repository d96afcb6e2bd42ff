/*
 * Appends timestamped error lines to a daily file under Log in the application base directory,
 * creating the folder when needed. The lock serialises writers within the process so that entries
 * from parallel threads do not interleave.
 */
using System;
using System.IO;

namespace Sense.Algorithm.Chip
{
    /// <summary>日志，写入程序目录下 Log/yyyy-MM-dd.log</summary>
    public static class AppLog
    {
        private static readonly object _lock = new object();

        public static void Error(string msg)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            lock (_lock)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [Error] " + msg + Environment.NewLine);
            }
        }

        public static void Error(string msg, Exception ex)
        {
            // The exception is appended through its ToString, so its type, message and stack trace
            // go into the same entry.
            Error(msg + " " + ex);
        }
    }
}
