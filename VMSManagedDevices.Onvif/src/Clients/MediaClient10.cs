/*
 * Wraps the ONVIF media service: profiles, stream URIs, and video and audio configurations. Reads
 * about fixed inputs and outputs (video source configurations, audio sources and outputs) are
 * cached against the Device key. Profile-shaped reads (all profiles, single profiles, audio
 * decoder configurations) are cached against the Profiles key. Writes send their request first,
 * then reset either all profiles or just the one they touched. GetStreamUri and the GetCompatible
 * lookups are never cached.
 */
using System;

using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver10.Media;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class MediaClient10
        : Client<MediaServiceClient10>
    {
        #region Public members

        public Profile[] GetProfiles(Context context)
        {
            // Depends on the Profiles key, so it goes stale when the object stored under that key
            // is replaced or removed.
            return context.GetOrCreate(CacheId.GetProfiles(), () => Execute(channel =>
                channel.GetProfiles(new GetProfilesRequest(), context.CancellationToken).Profiles), DeviceOnvif.CacheId.Profiles());
        }

        public Profile GetProfile(string profileToken, Context context)
        {
            // Cached once per token: asking for tokens "A" and "B" stores two entries, both tied
            // to the same Profiles key.
            return context.GetOrCreate(CacheId.GetProfile(profileToken), () => Execute(channel =>
                    channel.GetProfile(new GetProfileRequest { ProfileToken = profileToken }, context.CancellationToken).Profile),
                DeviceOnvif.CacheId.Profiles());
        }

        public Wcf.MessageContracts.Onvif.VideoSourceConfiguration[] GetVideoSourceConfigurations(Context context)
        {
            return context.GetOrCreate(CacheId.GetVideoSourceConfigurations(), () => Execute(channel =>
                    channel.GetVideoSourceConfigurations(new GetVideoSourceConfigurationsRequest(), context.CancellationToken).Configurations),
                DeviceOnvif.CacheId.Device());
        }

        public void SetVideoEncoderConfiguration(Wcf.MessageContracts.Onvif.VideoEncoderConfiguration configuration, Context context)
        {
            // ForcePersistence asks the device to keep the change rather than hold it only until
            // restart.
            Execute(channel => channel.SetVideoEncoderConfiguration(
                new SetVideoEncoderConfigurationRequest { Configuration = configuration, ForcePersistence = true }, context.CancellationToken));
            // The request names a configuration, not a profile, and several profiles may use that
            // configuration, so every profile is reset rather than one.
            DeviceOnvif.CacheId.ResetProfiles(context);
        }

        public string GetStreamUri(string profileToken, StreamSetup streamSetup, Context context)
        {
            // Never cached, so each call sends the profile and stream setup to the device; a
            // response without MediaUri yields null.
            return Execute(channel => channel.GetStreamUri(new GetStreamUriRequest { ProfileToken = profileToken, StreamSetup = streamSetup },
                context.CancellationToken).MediaUri?.Uri);
        }

        public AudioSource[] GetAudioSources(Context context)
        {
            return context.GetOrCreate(CacheId.GetAudioSources(), () => Execute(channel =>
                channel.GetAudioSources(new GetAudioSourcesRequest(), context.CancellationToken).AudioSources), DeviceOnvif.CacheId.Device());
        }

        public AudioOutput[] GetAudioOutputs(Context context)
        {
            return context.GetOrCreate(CacheId.GetAudioOutputs(), () => Execute(channel =>
                channel.GetAudioOutputs(new GetAudioOutputsRequest(), context.CancellationToken).AudioOutputs), DeviceOnvif.CacheId.Device());
        }

        public AudioDecoderConfiguration[] GetAudioDecoderConfigurations(Context context)
        {
            // Tied to the Profiles key, unlike the audio sources and outputs, which depend on the
            // Device key.
            return context.GetOrCreate(CacheId.GetAudioDecoderConfigurations(), () => Execute(channel =>
                    channel.GetAudioDecoderConfigurations(new GetAudioDecoderConfigurationsRequest(), context.CancellationToken).Configurations),
                DeviceOnvif.CacheId.Profiles());
        }

        public AudioEncoderConfiguration[] GetCompatibleAudioEncoderConfigurations(string profileToken, Context context)
        {
            // Not cached: the answer depends on what the profile currently holds, and the Add
            // methods below change that.
            return Execute(channel => channel.GetCompatibleAudioEncoderConfigurations(
                new GetCompatibleAudioEncoderConfigurationsRequest { ProfileToken = profileToken }, context.CancellationToken).Configurations);
        }

        public AudioOutputConfiguration[] GetCompatibleAudioOutputConfigurations(string profileToken, Context context)
        {
            return Execute(channel => channel.GetCompatibleAudioOutputConfigurations(
                new GetCompatibleAudioOutputConfigurationsRequest { ProfileToken = profileToken }, context.CancellationToken).Configurations);
        }

        public AudioDecoderConfiguration[] GetCompatibleAudioDecoderConfigurations(string profileToken, Context context)
        {
            return Execute(channel => channel.GetCompatibleAudioDecoderConfigurations(
                new GetCompatibleAudioDecoderConfigurationsRequest { ProfileToken = profileToken }, context.CancellationToken).Configurations);
        }

        public void AddAudioEncoderConfiguration(string profileToken, string configurationToken, Context context)
        {
            Execute(channel => channel.AddAudioEncoderConfiguration(new AddAudioEncoderConfigurationRequest
                { ProfileToken = profileToken, ConfigurationToken = configurationToken }, context.CancellationToken));
            // Resets only this profile's cached data, and only once the request has succeeded.
            DeviceOnvif.CacheId.ResetProfile(profileToken, context);
        }

        public void AddAudioOutputConfiguration(string profileToken, string configurationToken, Context context)
        {
            Execute(channel => channel.AddAudioOutputConfiguration(new AddAudioOutputConfigurationRequest
                { ProfileToken = profileToken, ConfigurationToken = configurationToken }, context.CancellationToken));
            DeviceOnvif.CacheId.ResetProfile(profileToken, context);
        }

        public void AddAudioDecoderConfiguration(string profileToken, string configurationToken, Context context)
        {
            Execute(channel => channel.AddAudioDecoderConfiguration(new AddAudioDecoderConfigurationRequest
                { ProfileToken = profileToken, ConfigurationToken = configurationToken }, context.CancellationToken));
            DeviceOnvif.CacheId.ResetProfile(profileToken, context);
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Keys exist only for cached reads; GetStreamUri and the GetCompatible lookups have none.
        /// </summary>
        public static class CacheId
        {
            public static readonly Func<string> GetProfiles = () => "MediaClient10.GetProfiles()";

            /// <summary>
            /// Example: token "P1" gives the key "MediaClient10.GetProfile(P1)", while a null token
            /// gives "MediaClient10.GetProfile()", which all null-token calls share.
            /// </summary>
            public static readonly Func<string, string> GetProfile = profileToken => $"MediaClient10.GetProfile({profileToken})";

            public static readonly Func<string> GetVideoSourceConfigurations = () => "MediaClient10.GetVideoSourceConfigurations()";

            public static readonly Func<string> GetAudioSources = () => "MediaClient10.GetAudioSources()";

            public static readonly Func<string> GetAudioOutputs = () => "MediaClient10.GetAudioOutputs()";

            public static readonly Func<string> GetAudioDecoderConfigurations = () => "MediaClient10.GetAudioDecoderConfigurations()";
        }

        #endregion
    }
}
