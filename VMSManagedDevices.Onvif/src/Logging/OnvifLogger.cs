/*
 * Keeps recent log lines per device id in memory, with every access locked on the shared
 * dictionary. Lines are stored only between StartLog and the delayed removal RemoveLog schedules.
 * Logger feeds lines in through Append, and GetLog reads them back filtered by level and trimmed
 * to the newest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Logging
{
    public class LogRequest
    {
        /// <summary>Lines of this level and above.</summary>
        public LogLevel Level { get; set; } = LogLevel.Trace;

        /// <summary>At most this many of the newest lines.</summary>
        public int MaxCount { get; set; } = 1000;
    }

    public class LogResponse
    {
        public int DeviceId { get; set; }

        public List<string> Lines { get; set; }
    }

    /// <summary>Per-device in-memory log, read by the host through DeviceOnvif.GetDeviceLog.</summary>
    public static class OnvifLogger
    {
        private const int Capacity = 5000;
        private static readonly Dictionary<int, LinkedList<(LogLevel Level, string Line)>> Logs =
            new Dictionary<int, LinkedList<(LogLevel, string)>>();

        public static void Initialize()
        {
            lock (Logs)
            {
                Logs.Clear();
            }
        }

        public static void StartLog(int deviceId)
        {
            lock (Logs)
            {
                // Calling it again for a device that is already started keeps the existing lines.
                if (!Logs.ContainsKey(deviceId))
                {
                    Logs.Add(deviceId, new LinkedList<(LogLevel, string)>());
                }
            }
        }

        public static void RemoveLog(int deviceId, TimeSpan delay)
        {
            // Removal waits for the delay in a continuation, so lines logged meanwhile are still
            // kept and readable; it removes whatever log is under the id when it fires.
            Task.Delay(delay).ContinueWith(_ =>
            {
                lock (Logs)
                {
                    Logs.Remove(deviceId);
                }
            });
        }

        public static LogResponse GetLog(int deviceId, LogRequest request)
        {
            lock (Logs)
            {
                var lines = Logs.TryGetValue(deviceId, out var log)
                    ? log.Where(x => x.Level >= request.Level).Select(x => x.Line).ToList()
                    : new List<string>();
                // Keeps the newest MaxCount lines: 1200 matches with MaxCount 1000 skip the first
                // 200. A MaxCount of zero or less returns nothing, and an unknown device gives an
                // empty list.
                return new LogResponse
                {
                    DeviceId = deviceId,
                    Lines = lines.Skip(Math.Max(0, lines.Count - request.MaxCount)).ToList()
                };
            }
        }

        internal static void Append(int deviceId, LogLevel level, string line)
        {
            lock (Logs)
            {
                // Lines for a device that never had StartLog called are dropped.
                if (Logs.TryGetValue(deviceId, out var log))
                {
                    log.AddLast((level, line));
                    // Each append adds one line, so removing one caps the list at 5000, dropping
                    // the oldest first.
                    if (log.Count > Capacity)
                    {
                        log.RemoveFirst();
                    }
                }
            }
        }
    }
}
