/*
 * Implements IImagingClient over the version 1.0 imaging service, sending each request through
 * Execute from the Client base. Move options, imaging options and imaging settings are read
 * through the Context cache, using keys built by CacheId and passing the device cache id along.
 * Imaging settings stay cached for only one second and are removed after every successful set. The
 * version 2.0 shaped types in the interface are converted to and from the 1.0 contract types by
 * serialization. The focus mode get and set go through the same imaging settings read and write.
 */
using System;
using System.Threading;

using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Imaging;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class ImagingClient10
        : Client<ImagingServiceClient10>
        , IImagingClient
    {
        #region Constants

        /// <summary>
        /// Reported through the Version property so callers can tell this client is the 1.0
        /// service.
        /// </summary>
        private static readonly Version Version10 = new Version(1, 0);

        #endregion

        #region IImagingClient Members

        public Version Version => Version10;

        public MoveOptions GetMoveOptions(string videoSourceToken, Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var cacheKey = CacheId.GetMoveOptions(videoSourceToken);
            // Cached per video source token, so a second call with the same token in the same
            // context does not contact the device.
            return context.GetOrCreate(cacheKey, () => Execute(channel => channel.GetMoveOptions(new GetMoveOptionsRequest(videoSourceToken), context.CancellationToken).MoveOptions), DeviceOnvif.CacheId.Device());
        }

        public void Move(string videoSourceToken, FocusMove focusMove, Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (focusMove == null)
            {
                throw new ArgumentNullException(nameof(focusMove));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Not cached, and it leaves the cached imaging settings in place.
            Execute(channel => channel.Move(new MoveRequest(videoSourceToken, focusMove), context.CancellationToken));
        }

        public void Stop(string videoSourceToken, Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Sent with CancellationToken.None, so a cancelled context token does not stop the
            // stop request from going out.
            Execute(channel => channel.Stop(new StopRequest(videoSourceToken), CancellationToken.None));
        }

        public void SetAutoFocusMode(string videoSourceToken, AutoFocusMode autoFocusMode, Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Only the focus mode is filled in, and every other imaging setting is left unset in
            // the request.
            var imagingSettings = new ImagingSettings
            {
                Focus = new FocusConfiguration { AutoFocusMode = autoFocusMode }
            };

            // Always sent with persistence off, so the device is not asked to keep the focus mode.
            SetImagingSettingsInternal(videoSourceToken, imagingSettings, false, context);
        }

        public AutoFocusMode? GetAutoFocusMode(string videoSourceToken, Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var imagingSettings = GetImagingSettingsInternal(videoSourceToken, context);
            // Returns null when the device gave no settings, no focus block, or no focus mode.
            return imagingSettings?.Focus?.AutoFocusMode;
        }

        public ImagingOptions20 GetOptions(string videoSourceToken, Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var cacheKey = CacheId.GetOptions(videoSourceToken);
            // The conversion runs inside the factory, so the cache holds the already converted
            // ImagingOptions20.
            return context.GetOrCreate(cacheKey, () => Execute(channel =>
                    Helpers.ConvertBySerialization<ImagingOptions20>(
                        channel.GetOptions(new GetOptionsRequest(videoSourceToken), context.CancellationToken).ImagingOptions)),
                DeviceOnvif.CacheId.Device());
        }

        public ImagingSettings20 GetImagingSettings(string videoSourceToken, Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var imagingSettings = GetImagingSettingsInternal(videoSourceToken, context);
            if (imagingSettings == null)
            {
                return null;
            }

            // The cache holds the 1.0 settings, so this conversion runs on every call, including
            // calls served from the cache.
            return Helpers.ConvertBySerialization<ImagingSettings20>(imagingSettings);
        }

        public void SetImagingSettings(string videoSourceToken, ImagingSettings20 imagingSettings, bool forcePersistence,
            Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (imagingSettings == null)
            {
                throw new ArgumentNullException(nameof(imagingSettings));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Converts the 2.0 shaped settings to the 1.0 contract type before sending them.
            SetImagingSettingsInternal(videoSourceToken, Helpers.ConvertBySerialization<ImagingSettings>(imagingSettings),
                forcePersistence, context);
        }

        #endregion

        #region Private members

        /// <summary>
        /// Shared read path for GetImagingSettings and GetAutoFocusMode, so both are served by the
        /// same cache entry.
        /// </summary>
        private ImagingSettings GetImagingSettingsInternal(string videoSourceToken, Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var cacheKey = CacheId.GetImagingSettings(videoSourceToken);
            return context.GetOrCreate(cacheKey, () =>
            {
                CacheableResponse<ImagingSettings> response = Execute(channel =>
                    channel.GetImagingSettings(new GetImagingSettingsRequest(videoSourceToken), context.CancellationToken)
                        .ImagingSettings);
                // Example: reads at 0.2 s and 0.9 s after the fetch use the cached value, while a
                // read at 1.1 s fetches the settings again.
                response.AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(1);
                return response;
            }, DeviceOnvif.CacheId.Device());
        }

        private void SetImagingSettingsInternal(string videoSourceToken, ImagingSettings imagingSettings, bool forcePersistence,
            Context context)
        {
            if (videoSourceToken == null)
            {
                throw new ArgumentNullException(nameof(videoSourceToken));
            }

            if (imagingSettings == null)
            {
                throw new ArgumentNullException(nameof(imagingSettings));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            Execute(channel =>
                channel.SetImagingSettings(new SetImagingSettingsRequest(videoSourceToken, imagingSettings, forcePersistence),
                    context.CancellationToken));
            // The entry is removed only after the set succeeds. If Execute throws, the previously
            // cached settings stay until they expire.
            context.RemoveFromCache(CacheId.GetImagingSettings(videoSourceToken));
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Keys carry the class name, method and token. For example, token VS1 gives
        /// ImagingClient10.GetImagingSettings(VS1), so entries for different tokens and different
        /// clients stay apart.
        /// </summary>
        public static class CacheId
        {
            public static readonly Func<string, string> GetImagingSettings =
                videoSourceToken => $"ImagingClient10.GetImagingSettings({videoSourceToken})";

            public static readonly Func<string, string> GetMoveOptions =
                videoSourceToken => $"ImagingClient10.GetMoveOptions({videoSourceToken})";

            public static readonly Func<string, string> GetOptions =
                videoSourceToken => $"ImagingClient10.GetOptions({videoSourceToken})";
        }

        #endregion
    }
}
