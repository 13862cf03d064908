/*
 * Answers time zone questions for the opened MCM archive files, and always asks callers to take
 * time zones into account. Each file's time zone data gives an export zone id and a map from
 * channel id to zone id. Both the list of used zones and the lookup for one camera turn those ids
 * into zones through GetTimeZoneByIdOrLocal, which falls back to the local zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gardalor;
using Gardalor.Archiving.MCM;
using Gardalor.GuiSdk;
using TimeZoneConverter;

namespace GarvaNor
{
    class McmTimeZoneSettingsProvider : ITimeZoneSettingsProvider, IService
    {
        IMcmFilesStorage _mcmFilesStorage;

        public McmTimeZoneSettingsProvider(IMcmFilesStorage mcmFilesStorage)
        {
            _mcmFilesStorage = mcmFilesStorage;
        }

        public bool ConsiderTimeZones => true;

        public List<TimeZoneInfo> AllUsedTimeZones
        {
            get
            {
                var allTimeZonesData =
                    _mcmFilesStorage
                        .Files
                        .Select(f =>
                            f.TimeZoneData);

                // Seeds with every file's export zone, then unions in each file's channel zones;
                // files exporting A and B, with channels in C and A, give A, B and C, sorted by
                // base UTC offset.
                var result =
                    allTimeZonesData
                        .Aggregate(
                            allTimeZonesData.Select(data =>
                                GetTimeZoneByIdOrLocal(data.ExportTimeZoneId)),
                            (current, timeZoneData) =>
                                current.Union(timeZoneData.TimeZoneIdsByChannelIds.Values.Select(GetTimeZoneByIdOrLocal)))
                        .Distinct()
                        .OrderBy(tz => tz.BaseUtcOffset)
                        .ToList();

                var localTimeZone = TimeZoneInfo.Local;

                // Moves the local zone to the front; if it was not among the used zones, Insert
                // still adds it, so index 0 is always the local zone.
                result.Remove(localTimeZone);
                result.Insert(0, localTimeZone);

                return result;
            }
        }

        /// <summary>
        /// Выдает часовой пояс камеры по ее id.
        /// </summary>
        public TimeZoneInfo GetCameraTimeZoneOrLocal(Guid cameraId)
        {
            // Only the first file holding a track of this channel is consulted, even if later
            // files also hold one.
            var allCamerasTimeZonesIds =
                _mcmFilesStorage
                    .Files
                    .FirstOrDefault(c => c.TracksInfo.Any(t => t.ChannelId == cameraId))
                    ?.TimeZoneData
                    .TimeZoneIdsByChannelIds;

            if (allCamerasTimeZonesIds == null)
            {
                return TimeZoneInfo.Local;
            }

            // A file can hold the channel's track without a zone entry for it, and that case also
            // falls back to local.
            if (!allCamerasTimeZonesIds.ContainsKey(cameraId))
            {
                return TimeZoneInfo.Local;
            }

            return
                GetTimeZoneByIdOrLocal(allCamerasTimeZonesIds[cameraId]);
        }

        public static TimeZoneInfo GetTimeZoneByIdOrLocal(string timeZoneId)
        {
            if (string.IsNullOrWhiteSpace(timeZoneId))
            {
                return TimeZoneInfo.Local;
            }

            // TimeZoneConverter accepts both IANA and Windows ids; an id it cannot resolve is
            // traced and replaced by the local zone.
            if (!TZConvert.TryGetTimeZoneInfo(timeZoneId, out var timeZoneInfo))
            {
                Log.Trace($"The system does not have time zone with id ={timeZoneId}" +
                    "We use local. {89C4C589-5F27-770F-B194-A962AA2F068B}");

                return TimeZoneInfo.Local;
            }

            return timeZoneInfo;
        }
    }
}
