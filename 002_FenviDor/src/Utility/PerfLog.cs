/*
 * Collects timing, SQL trace and user-operation log lines and appends them in batches to
 * Logs\PerfLog.csv under PropertyService.ConfigDirectory. Each public PerfLog method checks an
 * appSettings switch, formats a comma-separated line and adds it to the LogCache singleton. The
 * first line added starts LogFlushTimer, which every second has LogMessage swap out the cached
 * lines and append them to the file. Start and End calls pair up by key through a shared
 * dictionary that records when each key started.
 */
using ICSharpCode.Core;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace FenviDor.Utility
{
    /// <summary>
    /// 性能日志
    /// </summary>
    public class PerfLog
    {
        /// <summary>
        /// The switch is read from appSettings once and cached in _enablePerfLog. A missing or
        /// unparsable value leaves the false set by TryParse.
        /// </summary>
        private static bool EnablePerfLog
        {
            get
            {
                if (!_enablePerfLog.HasValue)
                {
                    bool flag;
                    bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["EnablePerfLog"], out flag);
                    _enablePerfLog = flag;
                }
                return _enablePerfLog.Value;
            }
        }

        private static bool EnableUserOperationLog
        {
            get
            {
                if (!_enableUserOperationLog.HasValue)
                {
                    bool flag;
                    bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["EnableUserOperationLog"],
                                  out flag);
                    _enableUserOperationLog = flag;
                }
                return _enableUserOperationLog.Value;
            }
        }

        private static bool EnableSQLTraceLog
        {
            get
            {
                if (!_enableSQLTraceLog.HasValue)
                {
                    bool flag;
                    bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["EnableSQLTraceLog"], out flag);
                    _enableSQLTraceLog = flag;
                }
                return _enableSQLTraceLog.Value;
            }
        }

        /// <summary>
        /// 启动性能日志
        /// </summary>
        public static void StartPerfLog(string key, int level = 0)
        {
            if (!EnablePerfLog)
            {
                return;
            }
            StartPerfLogInner(key, level);
        }

        /// <summary>
        /// 关闭性能日志
        /// </summary>
        /// <param name="key"></param>
        public static void EndPerfLog(string key)
        {
            if (!EnablePerfLog)
            {
                return;
            }
            EndPerfLogInner(key);
        }

        /// <summary>
        /// 启动SQL日志
        /// </summary>
        /// <param name="key"></param>
        public static void StartSQLTraceLog(string key)
        {
            if (!EnableSQLTraceLog)
            {
                return;
            }
            // SQL tracing reuses the performance start/end methods and their dictionary, always at
            // level 0. A SQL key and a perf key with the same name therefore replace each other's
            // start time.
            StartPerfLogInner(key, 0);
        }

        /// <summary>
        /// 关闭SQL日志
        /// </summary>
        /// <param name="key"></param>
        public static void EndSQLTraceLog(string key)
        {
            if (!EnableSQLTraceLog)
            {
                return;
            }
            EndPerfLogInner(key);
        }

        /// <summary>
        /// add user operation log and perflog
        /// </summary>
        /// <param name="message"></param>
        /// <param name="logType">the performance log where the caller names none</param>
        public static void AddPerfLog(string message, LogType logType = LogType.PerfLog)
        {
            // These lines use DateTime's default format and a fixed level field of 0, not the
            // yy-MM-dd stamp used by Start and End.
            switch (logType)
            {
                case LogType.PerfLog:
                    if (EnablePerfLog)
                        LogCache.Instance.AddLog(string.Format("{0},{1},{2}", DateTime.Now, "0", message));
                    break;
                case LogType.UserOperationLog:
                    if (EnableUserOperationLog)
                        LogCache.Instance.AddLog(string.Format("{0},{1},{2}", DateTime.Now, "0", message));
                    break;
                case LogType.SQLTraceLog:
                    if (EnableSQLTraceLog)
                        LogCache.Instance.AddLog(string.Format("{0},{1},{2}", DateTime.Now, "0", message));
                    break;
                // The line is written once when either switch is on.
                case LogType.PerfAndUserOperationLog:
                    if (EnablePerfLog || EnableUserOperationLog)
                        LogCache.Instance.AddLog(string.Format("{0},{1},{2}", DateTime.Now, "0", message));
                    break;
            }
        }

        #region private methods

        /// <summary>
        /// Maps each key to its latest start. Entries are never removed, so an End repeated for the
        /// same key measures again from the same start.
        /// </summary>
        private static Dictionary<string, PerfLogItem> startTimeDic = new Dictionary<string, PerfLogItem>();

        private static void StartPerfLogInner(string key, int level)
        {
            var now = DateTime.Now;
            // The Begin line holds timestamp, level, key, Begin and 0. The timestamp format puts a
            // colon before the milliseconds.
            LogCache.Instance.AddLog(string.Format("{0},{1},{2},{3},{4}", now.ToString("yy-MM-dd HH:mm:ss:fff"), level, key, "Begin", 0));
            // Starting a key again overwrites its start time, so End measures from the most recent
            // Start.
            if (startTimeDic.ContainsKey(key))
            {
                startTimeDic[key] = new PerfLogItem(level, key, now);
            }
            else
            {
                startTimeDic.Add(key, new PerfLogItem(level, key, now));
            }
        }

        private static void EndPerfLogInner(string key)
        {
            var now = DateTime.Now;
            int level = -1;
            double timeSpan = -1;
            // An End without a matching Start logs level -1 and duration -1. Otherwise the
            // duration is in milliseconds: a start at 10:00:00.000 and an end at 10:00:01.250 log
            // 1250.
            if (startTimeDic.ContainsKey(key))
            {
                var log = startTimeDic[key];
                level = log.Level;
                timeSpan = (now - log.StartTime).TotalMilliseconds;
            }
            LogCache.Instance.AddLog(string.Format("{0},{1},{2},{3},{4}", now.ToString("yy-MM-dd HH:mm:ss:fff"), level, key, "End", timeSpan));
        }

        #region private classes
        private class PerfLogItem
        {
            public int Level { get; set; }
            public string Key { get; set; }
            public DateTime StartTime { get; set; }
            public PerfLogItem(int level, string key, DateTime startTime)
            {
                Level = level;
                Key = key;
                StartTime = startTime;
            }
        }
        #endregion
        #endregion

        #region private fields
        private static bool? _enablePerfLog;
        private static bool? _enableUserOperationLog;
        private static bool? _enableSQLTraceLog;
        #endregion
    }

    #region private classes
    internal class LogCache
    {
        internal static LogCache Instance = new LogCache();

        /// <summary>
        /// Holds the lines waiting for the next flush. FrushLog replaces this collection rather
        /// than clearing it.
        /// </summary>
        private System.Collections.ObjectModel.Collection<string> logCache;
        private object SyncObject = new object();
        public LogCache()
        {
            this.logCache = new System.Collections.ObjectModel.Collection<string>();
        }

        public void AddLog(string message)
        {
            lock (SyncObject)
            {
                if (this.logCache == null)
                {
                    this.logCache = new System.Collections.ObjectModel.Collection<string>();
                }
                this.logCache.Add(message);
                // The timer starts on the first line after start-up or after StopTimer. This check
                // runs under the cache lock.
                if (!LogFlushTimer.Instance.TimerStatus)
                {
                    LogFlushTimer.Instance.StartTimer();
                }
            }
        }

        public System.Collections.ObjectModel.Collection<string> FrushLog()
        {
            System.Collections.ObjectModel.Collection<string> resualt = null;
            // Swapping in a fresh collection under the lock lets AddLog continue at once, while
            // the returned batch is written without holding the lock.
            lock (SyncObject)
            {
                resualt = this.logCache;
                this.logCache = new System.Collections.ObjectModel.Collection<string>();
            }
            return resualt;
        }
    }

    internal class LogFlushTimer : IDisposable
    {
        internal static LogFlushTimer Instance = new LogFlushTimer();

        private Timer flushTimer;
        public bool TimerStatus { get; private set; }
        public void StartTimer()
        {
            if (flushTimer == null)
            {
                // The callback runs on a thread-pool thread, once immediately and then every 1000
                // ms. Overlapping calls are serialized by LogMessage's lock.
                flushTimer = new Timer(o =>
                {
                    LogMessage.Instance.WriteMessage();
                }, null, 0, 1000);
            }
            TimerStatus = true;
        }
        public void StopTimer()
        {
            if (flushTimer != null)
            {
                // After the timer is gone, one last WriteMessage flushes the lines added since the
                // previous tick.
                flushTimer.Dispose();
                flushTimer = null;
                LogMessage.Instance.WriteMessage();
            }
            TimerStatus = false;
        }

        /// <summary>
        /// The finalizer also calls StopTimer, so pending lines get a final flush when the object
        /// is collected without Dispose.
        /// </summary>
        ~LogFlushTimer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            StopTimer();
        }
    }


    internal class LogMessage
    {
        private object syncObject = new object();

        /// <summary>
        /// The path is computed once, when LogMessage is first touched, from the value of
        /// PropertyService.ConfigDirectory at that moment.
        /// </summary>
        private static string fileName = System.IO.Path.Combine(PropertyService.ConfigDirectory, "Logs\\PerfLog.csv");

        internal static LogMessage Instance = new LogMessage();

        public void WriteMessage()
        {
            lock (syncObject)
            {
                var logCache = LogCache.Instance.FrushLog();
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Null or empty lines are skipped, and each kept line ends with a newline.
                foreach (var message in logCache)
                {
                    if (!string.IsNullOrEmpty(message))
                        sb.AppendLine(message);
                }
                var m = sb.ToString();
                if (!string.IsNullOrEmpty(m))
                {
                    try
                    {
                        using (StreamWriter sw = new StreamWriter(fileName, true))
                        {
                            // WriteLine adds one more newline after the batch, which leaves a
                            // blank line between batches. If opening or writing the file fails,
                            // the exception is swallowed and that batch is dropped.
                            sw.WriteLine(m);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
    #endregion
}
