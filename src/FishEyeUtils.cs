/*
 * Collects fish-eye lens settings from the tracks of the given MCM files and attaches them,
 * serialized, to the matching channels of the config. AddFishEyeChannels first builds a map from
 * channel id to settings. It then walks the available channel ids, reusing a channel already in
 * the config tree or creating one under the root object. AddFishEyeSettingsToChannel attaches the
 * fish-eye analyst id and its settings only when the map has an entry for that channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Gardalor.Config;
using FishEye;

namespace GarvaNor
{
    internal static class FishEyeUtils
    {
        /// <summary>
        /// Key under which the fish-eye analyst is listed in AttachedAnalysts and under which its
        /// serialized settings are stored in AnalystsSettings.
        /// </summary>
        private static readonly Guid FishEyeId = Guid.Parse("A20F7DEA-F95E-4259-854D-85A2CC3D63D2");

        public static void AddFishEyeChannels(CommonConfig config, IEnumerable<Guid> availableChannels, IEnumerable<McmFileInfo> mcmFiles)
        {
            // Запишем из плэера все настройки минидомов в тип справочник IdChannels и  FishEyeSettings
            var fishEyeSettings = new Dictionary<Guid, FishEyeSettings>();
            foreach (var mcmFileInfo in mcmFiles)
            {
                foreach (var trackInfo in mcmFileInfo.TracksInfo)
                {
                    if (!trackInfo.IsFishEyeChannel) continue;
                    var settings = new FishEyeSettings
                    {
                        FishEyeRadius = trackInfo.FishEyeRadius,
                        CameraPosition = (FishEyeCameraPosition)trackInfo.FishEyeCameraPosition,
                        ViewCenter = new System.Windows.Point(trackInfo.FishEyeCenterX, trackInfo.FishEyeCenterY)
                    };
                    // Dictionary.Add throws if two fish-eye tracks, across all the files, share a
                    // ChannelId.
                    fishEyeSettings.Add(trackInfo.ChannelId, settings);
                }
            }
            var allChannels = config.ChannelsConfig.RootSecObject.GetAllChannels();
            foreach (var availableChannel in availableChannels)
            {
                // Channels missing from the config tree are still created even when they have no
                // fish-eye settings, so every available id ends up in the config.
                if (allChannels.Exists(channel => channel.Id == availableChannel))
                    AddFishEyeSettingsToChannel(allChannels.Find(channel => channel.Id == availableChannel), fishEyeSettings);
                else
                {
                    var newChannel = new SecChannel
                    {
                        Id = availableChannel
                    };
                    // Settings are attached to the new channel before it is added under the root
                    // object.
                    AddFishEyeSettingsToChannel(newChannel, fishEyeSettings);
                    config.ChannelsConfig.AddChannel(config.ChannelsConfig.RootSecObject, newChannel);
                }
            }
        }

        private static void AddFishEyeSettingsToChannel(SecChannel secChannel, Dictionary<Guid, FishEyeSettings> fishEyeSettings)
        {
            Guid channelId = secChannel.Id;
            var hasAnalyst = secChannel.AttachedAnalysts.Contains(FishEyeId);
            if (fishEyeSettings.ContainsKey(channelId) && !hasAnalyst )
            {
                secChannel.AttachedAnalysts.Add(FishEyeId);
                var result = Gardalor.Util.SerializationHelper.TrySerialize(fishEyeSettings[channelId]);
                if (result != null)
                {
                    secChannel.AnalystsSettings.Add(FishEyeId, result);
                }
            }
        }
    }
}
