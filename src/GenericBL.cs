/*
 * Gives the site one app setting and a shared file logger. Both ErrorLog overloads and
 * FT.LogWriter end in the four-argument WriteLog, which appends one timestamped, tab-separated
 * line per call to a per-module file.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;

namespace FT.GenericBL
{
    public static class ConfigManager
    {
        public static string WAVE_API_KEY
        {
            get { return ConfigurationManager.AppSettings["WAVE_API_KEY"]; }
        }
    }

    public static class ErrorLog
    {
        /// <summary>
        /// One lock for every module, so writes to different log files also wait on each other.
        /// </summary>
        private static readonly object syncLock = new object();

        // Writes to Logs/<module>.log of the site; FT.LogWriter hands its errors on here.
        public static void WriteLog(string page, string method, string message)
        {
            WriteLog(page, method, message, "ErrorLog");
        }

        internal static void WriteLog(string page, string method, string message, string module)
        {
            string logDir = Path.Combine(HttpRuntime.AppDomainAppPath, "Logs");
            lock (syncLock)
            {
                Directory.CreateDirectory(logDir);
                // Fields are not escaped, so a tab or newline inside message splits the record
                // when the file is read back.
                File.AppendAllText(Path.Combine(logDir, module + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + page + "\t" + method + "\t" + message + Environment.NewLine);
            }
        }
    }
}

namespace FT
{
    public static class LogWriter
    {
        public static void WriteLog(string page, string method, string error, string module)
        {
            FT.GenericBL.ErrorLog.WriteLog(page, method, error, module);
        }
    }
}
