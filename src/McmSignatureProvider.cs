using Gardalor.GUI.Security.DigitalSignature;
using System;
using System.Linq;


namespace GarvaNor
{
    /// <summary>
    /// Предоставляет доступ к информации о цифровой подписи отдельных камер/архива.
    /// Работает с файлами архива МКМ.
    /// </summary>
    class McmSignatureProvider : IArchiveDigitalSignatureProvider
    {
        readonly IMcmFilesStorage _mcmFilesStorage;

        public McmSignatureProvider(IMcmFilesStorage mcmFilesStorage)
        {
            _mcmFilesStorage = mcmFilesStorage;
        }

        /// <summary>
        /// Returns the signature of the first archive file whose tracks include the camera; null
        /// when storage has no files or no file holds the channel.
        /// </summary>
        public DigitalSignatureInfo FindSignatureForChannel(Guid cameraId) =>
            _mcmFilesStorage
                .Files?
                .FirstOrDefault(
                    c => c.TracksInfo.Any(t => t.ChannelId == cameraId))?
                .SignatureInfo;
    }
}
