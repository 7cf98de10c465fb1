/*
 * Writes log lines filtered by MinimumLevel, tagged with the current scope's key/value pairs.
 * Scopes live in an AsyncLocal, so they follow async flow. BeginScope layers new pairs over the
 * current scope, and disposing its handle restores the previous one. The Log helpers check the
 * level before building any text, and the template overloads fill {name} holes by position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Logging
{
    /// <summary>
    /// IsEnabled compares these values numerically, so each level also lets through those above it.
    /// </summary>
    public enum LogLevel
    {
        Trace = 0,
        Debug = 1,
        Information = 2,
        Warning = 3,
        Error = 4,
        Critical = 5,
        None = 6
    }

    /// <summary>
    /// The driver's log: each line goes to <see cref="Trace"/> and, when a scope names a "DeviceId", to that device's log in <see cref="OnvifLogger"/>.
    /// </summary>
    public class Logger
    {
        private static readonly AsyncLocal<Dictionary<string, object>> Scope = new AsyncLocal<Dictionary<string, object>>();

        public static Logger Default { get; } = new Logger();

        public LogLevel MinimumLevel { get; set; } = LogLevel.Debug;

        public IDisposable BeginScope(Dictionary<string, object> scope)
        {
            var previous = Scope.Value;
            // Copied, not changed in place, because the outer scope still holds the old dictionary
            // and gets it back on dispose. Example: outer {DeviceId=3} with inner {Channel=1}
            // gives {DeviceId=3, Channel=1}.
            var merged = previous == null ? new Dictionary<string, object>() : new Dictionary<string, object>(previous);
            foreach (var item in scope)
            {
                merged[item.Key] = item.Value;
            }

            Scope.Value = merged;
            return new ScopeEnd(() => Scope.Value = previous);
        }

        public bool IsEnabled(LogLevel level)
        {
            // None never passes; with the default Debug minimum, Trace lines are dropped.
            return level >= MinimumLevel && level != LogLevel.None;
        }

        public void Log(LogLevel level, string message)
        {
            Log(level, null, message);
        }

        public void Log(LogLevel level, Exception exception, string message)
        {
            if (!IsEnabled(level))
            {
                return;
            }

            var scope = Scope.Value;
            var scopeText = scope == null ? "" : string.Join(" ", scope.Select(x => $"{x.Key}={x.Value}"));
            // Example: "14:03:22.517 Warning [DeviceId=3] Move failed" followed by the exception's
            // ToString, stack trace included.
            var line = $"{DateTime.Now:HH:mm:ss.fff} {level} [{scopeText}] {message}{(exception == null ? "" : " " + exception)}";
            System.Diagnostics.Trace.WriteLine(line);
            // Only a boxed int routes the line; a DeviceId stored as a string or long still
            // appears in the scope text but is not stored per device.
            if (scope != null && scope.TryGetValue("DeviceId", out var deviceId) && deviceId is int id)
            {
                OnvifLogger.Append(id, level, line);
            }
        }

        /// <summary>
        /// Logs the calling method's name: frame 0 is Caller, frame 1 is this LogTrace, and frame 2
        /// is its caller.
        /// </summary>
        public void LogTrace() => Log(LogLevel.Trace, Caller());
        public void LogTrace(Func<string> message) => Log(LogLevel.Trace, message);
        public void LogTrace(Exception exception) => Log(LogLevel.Trace, exception, exception.Message);
        public void LogTrace(string format, params object[] args) => Log(LogLevel.Trace, format, args);

        public void LogDebug(Func<string> message) => Log(LogLevel.Debug, message);
        public void LogDebug(Exception exception) => Log(LogLevel.Debug, exception, exception.Message);
        public void LogDebug(string format, params object[] args) => Log(LogLevel.Debug, format, args);

        public void LogInformation(Func<string> message) => Log(LogLevel.Information, message);
        public void LogInformation(Exception exception) => Log(LogLevel.Information, exception, exception.Message);
        public void LogInformation(string format, params object[] args) => Log(LogLevel.Information, format, args);

        public void LogWarning(Exception exception) => Log(LogLevel.Warning, exception, exception.Message);
        public void LogWarning(string format, params object[] args) => Log(LogLevel.Warning, format, args);

        /// <summary>
        /// A plain message, not a template: any braces in it are printed as written.
        /// </summary>
        public void LogError(string message) => Log(LogLevel.Error, message);
        public void LogError(Exception exception) => Log(LogLevel.Error, exception, exception.Message);
        public void LogError(Exception exception, string message) => Log(LogLevel.Error, exception, message);

        private void Log(LogLevel level, Func<string> message)
        {
            // The delegate runs only when the level is enabled, so text is built only for lines
            // that get written.
            if (IsEnabled(level))
            {
                Log(level, message());
            }
        }

        // Message templates name their holes ("{command}"); they are filled in order.
        private void Log(LogLevel level, string format, object[] args)
        {
            if (!IsEnabled(level))
            {
                return;
            }

            var index = 0;
            // Hole names are ignored. Example: "Move {profile} to {preset}" with ("P1", 7) gives
            // "Move P1 to 7". A hole with no argument stays as written, extra arguments are
            // dropped, and a null argument becomes an empty string.
            var text = System.Text.RegularExpressions.Regex.Replace(format, @"\{[^{}]*\}",
                m => index < args.Length ? Convert.ToString(args[index++]) : m.Value);
            Log(level, text);
        }

        private static string Caller()
        {
            return new StackFrame(2).GetMethod()?.Name ?? "";
        }

        private class ScopeEnd
            : IDisposable
        {
            private Action _end;

            public ScopeEnd(Action end)
            {
                _end = end;
            }

            public void Dispose()
            {
                // Exchange clears the action, so it runs at most once, even when Dispose is called
                // twice or from two threads.
                Interlocked.Exchange(ref _end, null)?.Invoke();
            }
        }
    }
}
