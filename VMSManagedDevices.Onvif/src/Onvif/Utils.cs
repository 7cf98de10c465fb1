/*
 * Shared helpers for the ONVIF driver: a PTZ speed triple, client options read from the device
 * configuration, an exception type, a SHA-256 hex digest, a monotonic clock, and extension methods
 * for dictionaries, wait handles, time spans, RTSP stream types and profile tokens. The only state
 * they share is the static stopwatch behind Timestamp.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

using VMSManagedDevices.Serialization.Data;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Device;

namespace VMSManagedDevices.Onvif
{
    /// <summary>Pan, tilt and zoom speeds; a device's speed space times the host's speeds (-1..1) gives the velocity to send.</summary>
    public struct PtzSpeed
    {
        public double Pan { get; set; }

        public double Tilt { get; set; }

        public double Zoom { get; set; }

        public bool IsEmpty => Pan == 0 && Tilt == 0 && Zoom == 0;

        /// <summary>
        /// Multiplies each axis on its own: a space of Pan 0.5, Tilt 1, Zoom 2 times speeds of Pan
        /// -1, Tilt 0.5, Zoom 0 gives Pan -0.5, Tilt 0.5, Zoom 0.
        /// </summary>
        public static PtzSpeed operator *(PtzSpeed space, PtzSpeed speed)
        {
            return new PtzSpeed { Pan = space.Pan * speed.Pan, Tilt = space.Tilt * speed.Tilt, Zoom = space.Zoom * speed.Zoom };
        }
    }

    public class OnvifClientOptions
    {
        /// <summary>Do not start a channel from its saved state.</summary>
        public bool DisableCache { get; set; }

        public static OnvifClientOptions CreateClientOptions(DeviceOnvifConfiguration configuration)
        {
            return new OnvifClientOptions { DisableCache = configuration?.DisableCache ?? false };
        }
    }

    public class OnvifException
        : Exception
    {
        public OnvifException(string message)
            : base(message)
        {
        }
    }

    internal static class Utils
    {
        public static string ComputeSha256Hash(string text)
        {
            using (var sha256 = SHA256.Create())
            {
                // Null text hashes the same as empty text. Each of the 32 digest bytes becomes two
                // lowercase hex digits, so the result is always 64 characters and can be compared
                // as a string.
                return string.Concat(sha256.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")).Select(b => b.ToString("x2")));
            }
        }
    }

    /// <summary>A monotonic clock.</summary>
    internal static class Timestamp
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();

        public static TimeSpan GetTimestamp()
        {
            return Clock.Elapsed;
        }
    }

    internal static class UtilityExtensions
    {
        public static TValue GetOrCreate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> create)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = create(key);
                dictionary.Add(key, value);
            }

            return value;
        }

        public static TResult Get<T, TResult>(this T value, Func<T, TResult> func)
        {
            return func(value);
        }

        /// <summary>Waits for the handle, the cancellation or <paramref name="millisecondsTimeout"/> (-1: no timeout).</summary>
        public static bool Wait(this WaitHandle handle, CancellationToken cancellationToken, int millisecondsTimeout)
        {
            // The handle comes first in the array, and WaitAny reports the lowest signalled index,
            // so when both the handle and the cancellation are set, index 0 is returned.
            var index = WaitHandle.WaitAny(new[] { handle, cancellationToken.WaitHandle }, millisecondsTimeout);
            // Cancellation throws OperationCanceledException even when the handle was also
            // signalled, so true is never returned after cancelling.
            cancellationToken.ThrowIfCancellationRequested();
            return index == 0;
        }

        public static TimeSpan AddLimit(this TimeSpan value, TimeSpan step, TimeSpan max)
        {
            var sum = value + step;
            // Clamps only from above: value 4 s, step 2 s and max 5 s give 5 s. A negative step
            // can still lower the result.
            return sum > max ? max : sum;
        }

        public static RtpMode ToRtpMode(this RtspStreamType streamType)
        {
            switch (streamType)
            {
                case RtspStreamType.RtpUnicastOverHttp:
                    return RtpMode.Http;
                case RtspStreamType.RtpUnicastOverRtsp:
                    return RtpMode.Rtsp;
                default:
                    // Every other value, including ones not named here, falls back to UDP.
                    return RtpMode.Udp;
            }
        }

        /// <summary>The first profile on the video source carries the main stream.</summary>
        public static string GetMainStreamProfileToken(this VideoSourceConfiguration configuration)
        {
            return configuration?.ProfileConfigurations?.FirstOrDefault()?.Token;
        }

        /// <summary>The next profile on the video source after the main stream's carries the sub stream.</summary>
        public static string GetSubStreamProfileToken(this VideoSourceConfiguration configuration, string mainStreamProfileToken)
        {
            // Takes the first profile whose token differs from the main one: with tokens A, B, C
            // and main A, it gives B. With one profile, or with all profiles sharing the main
            // token, it gives null.
            return configuration?.ProfileConfigurations?.FirstOrDefault(x => x.Token != mainStreamProfileToken)?.Token;
        }

        public static string GetModelName(this GetDeviceInformationResponse deviceInformation)
        {
            return deviceInformation?.Model;
        }
    }
}
