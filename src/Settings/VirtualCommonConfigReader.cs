using System.IO;
using Gardalor.Config;

namespace GarvaNor.Settings
{
	/// <summary>
	/// The channels config made from the opened files: an object per file, named by the file, with
	/// a channel per track.
	/// </summary>
	internal class VirtualCommonConfigReader : ICommonConfigReader
	{
		private readonly IMcmFilesStorage _mcmFilesStorage;

		public VirtualCommonConfigReader(IMcmFilesStorage mcmFilesStorage)
		{
			_mcmFilesStorage = mcmFilesStorage;
		}

		/// <summary>
		/// A new config on each call, so it always matches the files open now.
		/// </summary>
		public CommonConfig GetCommonConfig()
		{
			var commonConfig = new CommonConfig();
			var channelsConfig = commonConfig.ChannelsConfig;
			foreach (var file in _mcmFilesStorage.Files)
			{
				var fileObject = new SecObject { Name = Path.GetFileName(file.FileName) };
				foreach (var track in file.TracksInfo)
					channelsConfig.AddChannel(fileObject, new SecChannel { Id = track.ChannelId, Name = track.ChannelName });
				channelsConfig.RootSecObject.ChildObject.Add(fileObject);
			}
			return commonConfig;
		}
	}
}
