/*
 * Appends timestamped INFO or ERROR lines to log.txt in the program's base folder. The shared lock
 * stops threads in this process from interleaving their lines or colliding on the file.
 */
using System;
using System.IO;

namespace DoYs.Framework.Util
{
    /// <summary>
    /// 日志：带时间的行写入程序旁的 log.txt
    /// </summary>
    public class Log
    {
        private static readonly object mLock = new object();

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        private static void Write(string level, string message)
        {
            lock (mLock)
            {
                // The timestamp is local time to the millisecond, and the file is opened and
                // closed again on every call.
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + message + Environment.NewLine);
            }
        }
    }
}
