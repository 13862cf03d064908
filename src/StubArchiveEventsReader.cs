/*
 * Stands in for an archive events reader where no event data can be read, answering every query
 * with empty results and holding no resources.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Gardalor.Archiving;

namespace GarvaNor
{
    /// <summary>
    /// Контроллер не работоспособен и не должен использовать данные действия случае обращения.
    /// Возвращает пустые результаты.
    /// </summary>
    class StubArchiveEventsReader : IArchiveEventsReader
    {
        /// <summary>
        /// Nothing is owned, so disposing does nothing.
        /// </summary>
        public void Dispose()
        {
        }

        public List<EventTypeInfo> GetEventTypes(
            bool? onlyUnifiedLogEvents,
            bool isOnlyWithGuiName)
        {
            return new List<EventTypeInfo>();
        }

        public List<RawChannelInfo> GetChannels(Guid? filteredPlugin)
        {
            return new List<RawChannelInfo>();
        }

        public FindSpecialEventsResult FindSpecialEvents(
            SpecialEventsSearchParams searchParams)
        {
            return new FindSpecialEventsResult();
        }

        public FindSpecialEventsResult FindSpecialSystemEvents(
            SpecialEventsSearchParams searchParams)
        {
            return new FindSpecialEventsResult();
        }

        public bool FindVideoFrameNearest(
            Guid srcId,
            DateTime time,
            out int width,
            out int height,
            out int stride,
            out int format,
            out byte[] bytes,
            out DateTime? frameTime,
            ArchiveFrameSearchDirection dir = ArchiveFrameSearchDirection.Nearest)
        {
            // With no frame found, the out dimensions and format are set to int.MinValue rather
            // than zero, and the frame time to null.
            width = int.MinValue;
            height = int.MinValue;
            stride = int.MinValue;
            format = int.MinValue;
            bytes = new byte[] { };
            frameTime = null;

            // False tells callers that no frame near the requested time exists.
            return false;
        }

        public Task<FindUnifiedLogEventsResult> FindUnifiedLogEventsAsync(
            UnifiedLogEventsSearchParams searchParams)
        {
            // Returns an already completed task, so awaiting callers continue at once with an
            // empty result.
            return
                Task.FromResult(
                    new FindUnifiedLogEventsResult());
        }
    }
}
