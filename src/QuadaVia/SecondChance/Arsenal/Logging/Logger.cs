using System;
using System.Diagnostics;
using System.IO;

namespace QuadaVia.SecondChance.Arsenal.Logging
{
    public enum LoggingLevel
    {
        Full = 0,
        Intense = 1
    }

    /// <summary>
    /// Logger settings kept in IXDANIXConfig.xml; no member is read yet.
    /// </summary>
    [Serializable]
    public class LoggerConfig
    {
    }

    /// <summary>
    /// Writes timestamped lines to LogPath\AppLogSource.log. Lines logged before Initialize are
    /// dropped, because the log folder is not known yet.
    /// </summary>
    public class Logger
    {
        private static readonly Logger _instance = new Logger();
        private readonly object _syncRoot = new object();
        private string _logFile;

        private Logger()
        {
            this.AppLogSource = "SecondChance";
            this.LogLevel = LoggingLevel.Full;
        }

        public static Logger Instance => _instance;

        public string LogPath { get; set; }

        public string AppLogSource { get; set; }

        public LoggingLevel LogLevel { get; set; }

        public void Initialize()
        {
            lock (this._syncRoot)
            {
                Directory.CreateDirectory(this.LogPath);
                this._logFile = Path.Combine(this.LogPath, this.AppLogSource + ".log");
            }

            this.Message("{0} logging started", this.AppLogSource);
        }

        public void Message(string format, params object[] args)
        {
            this.Write("INFO", format, args);
        }

        public void Intense(string format, params object[] args)
        {
            if (this.LogLevel == LoggingLevel.Intense)
            {
                this.Write("DEBUG", format, args);
            }
        }

        public void Error(string format, params object[] args)
        {
            this.Write("ERROR", format, args);
        }

        public void Error(Exception ex)
        {
            this.Write("ERROR", ex.ToString(), null);
        }

        public void Error(Exception ex, string format, params object[] args)
        {
            this.Write("ERROR", Format(format, args) + ": " + ex, null);
        }

        /// <summary>
        /// Writes to the Windows application event log under AppLogSource, and to the log file.
        /// </summary>
        public void AppEvent(int eventId, EventLogEntryType type, string message, string extra)
        {
            string text = string.IsNullOrEmpty(extra) ? message : message + Environment.NewLine + extra;
            this.Write("EVENT", "{0} {1}: {2}", new object[] { eventId, type, text });

            try
            {
                EventLog.WriteEntry(this.AppLogSource, text, type, eventId);
            }
            catch (Exception ex)
            {
                this.Write("ERROR", "Unable to write event {0}: {1}", new object[] { eventId, ex.Message });
            }
        }

        private static string Format(string format, object[] args)
        {
            return (args == null || args.Length == 0) ? format : string.Format(format, args);
        }

        private void Write(string kind, string format, object[] args)
        {
            lock (this._syncRoot)
            {
                if (this._logFile == null)
                {
                    return;
                }

                try
                {
                    File.AppendAllText(this._logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}{4}",
                        DateTime.Now, Environment.CurrentManagedThreadId, kind, Format(format, args), Environment.NewLine));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
