using System;
using System.IO;

namespace Logging
{
    /// <summary>
    /// The program's log: each entry is appended, with the time, to NCS36510.log beside the
    /// program.
    /// </summary>
    public class Logger
    {
        private static readonly object fileLock = new object();
        private readonly string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NCS36510.log");

        public void log(string message)
        {
            lock (fileLock)
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + message + Environment.NewLine);
        }

        public void log(Exception e)
        {
            log(e.ToString());
        }
    }
}
