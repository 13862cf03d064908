/*
 * Looks up a channel's watermark as the Watermark of the first stored file whose tracks include
 * that channel.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Gardalor.GUI;

namespace GarvaNor
{
    class McmArchiveWatermarkProvider : IArchiveWatermarkProvider
    {
        private readonly IMcmFilesStorage _filesStorage;

        public McmArchiveWatermarkProvider(IMcmFilesStorage filesStorage)
        {
            _filesStorage = filesStorage;
        }

        public bool TryGetWatermarkForChannel(Guid channelId, out ImageSource watermarkImage)
        {
            watermarkImage = null;

            var foundFile = _filesStorage
                .Files
                ?.FirstOrDefault(c => c
                    .TracksInfo
                    .Any(t => t.ChannelId == channelId));

            // A null file list, no matching file, or a match without a watermark all return false
            // with the out value left null.
            if (foundFile?.Watermark == null)
                return false;
            
            watermarkImage = foundFile.Watermark;
            return true;
        }
    }
}
