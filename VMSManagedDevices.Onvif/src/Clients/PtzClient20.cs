/*
 * Wraps the ONVIF PTZ service for moving a camera and managing its presets. Node descriptions and
 * preset lists are cached per token against the Device key. SetPreset and RemovePreset drop their
 * profile's preset list after the device accepts the change. Movement commands go straight through
 * and touch no cache.
 */
using System;

using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver20.PTZ;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class PtzClient20
        : Client<PtzServiceClient20>
    {
        #region Public members

        public PTZNode GetNode(string nodeToken, Context context)
        {
            // One entry per node token, kept until the Device key changes.
            return context.GetOrCreate(CacheId.GetNode(nodeToken), () => Execute(channel =>
                channel.GetNode(new GetNodeRequest { NodeToken = nodeToken }, context.CancellationToken).PTZNode), DeviceOnvif.CacheId.Device());
        }

        public PTZPreset[] GetPresets(string profileToken, Context context)
        {
            // A device that answers with no Preset element yields an empty array, and that empty
            // array is what gets cached, so callers never see null here.
            return context.GetOrCreate(CacheId.GetPresets(profileToken), () => Execute(channel =>
                    channel.GetPresets(new GetPresetsRequest { ProfileToken = profileToken }, context.CancellationToken).Preset ?? new PTZPreset[0]),
                DeviceOnvif.CacheId.Device());
        }

        public void GotoPreset(string profileToken, string presetToken, Context context)
        {
            Execute(channel => channel.GotoPreset(new GotoPresetRequest { ProfileToken = profileToken, PresetToken = presetToken },
                context.CancellationToken));
        }

        /// <summary>Saves the current position as a new preset, or over <paramref name="presetToken"/>.</summary>
        public string SetPreset(string profileToken, string presetName, string presetToken, Context context)
        {
            // The token is read from the device's response rather than taken from presetToken, so
            // a newly created preset carries the token the device chose.
            var token = Execute(channel => channel.SetPreset(
                new SetPresetRequest { ProfileToken = profileToken, PresetName = presetName, PresetToken = presetToken },
                context.CancellationToken).PresetToken);
            // Removed after the call so the next GetPresets lists the saved position; lists are
            // keyed by profile, so other profiles' lists stay cached.
            context.RemoveFromCache(CacheId.GetPresets(profileToken));
            return token;
        }

        public void RemovePreset(string profileToken, string presetToken, Context context)
        {
            Execute(channel => channel.RemovePreset(new RemovePresetRequest { ProfileToken = profileToken, PresetToken = presetToken },
                context.CancellationToken));
            // Same invalidation as SetPreset, limited to this profile's list.
            context.RemoveFromCache(CacheId.GetPresets(profileToken));
        }

        public void GotoHomePosition(string profileToken, Context context)
        {
            Execute(channel => channel.GotoHomePosition(new GotoHomePositionRequest { ProfileToken = profileToken }, context.CancellationToken));
        }

        public void ContinuousMove(string profileToken, PTZSpeed velocity, Context context)
        {
            // The device keeps moving after this returns; Stop ends the motion.
            Execute(channel => channel.ContinuousMove(new ContinuousMoveRequest { ProfileToken = profileToken, Velocity = velocity },
                context.CancellationToken));
        }

        public void RelativeMove(string profileToken, PTZVector translation, PTZSpeed speed, Context context)
        {
            Execute(channel => channel.RelativeMove(
                new RelativeMoveRequest { ProfileToken = profileToken, Translation = translation, Speed = speed }, context.CancellationToken));
        }

        public void AbsoluteMove(string profileToken, PTZVector position, PTZSpeed speed, Context context)
        {
            Execute(channel => channel.AbsoluteMove(
                new AbsoluteMoveRequest { ProfileToken = profileToken, Position = position, Speed = speed }, context.CancellationToken));
        }

        public void Stop(string profileToken, bool panTilt, bool zoom, Context context)
        {
            // panTilt and zoom select which motions the request asks the device to halt.
            Execute(channel => channel.Stop(new StopRequest { ProfileToken = profileToken, PanTilt = panTilt, Zoom = zoom },
                context.CancellationToken));
        }

        #endregion

        #region Nested types

        public static class CacheId
        {
            /// <summary>
            /// Example: node "N1" gives the key "PtzClient20.GetNode(N1)".
            /// </summary>
            public static readonly Func<string, string> GetNode = nodeToken => $"PtzClient20.GetNode({nodeToken})";

            public static readonly Func<string, string> GetPresets = profileToken => $"PtzClient20.GetPresets({profileToken})";
        }

        #endregion
    }
}
