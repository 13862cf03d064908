/*
 * Answers fragment queries for a channel from MCM files. It finds the file that holds the channel,
 * opens it through McmPassport with that file's password, and keeps the fragments that overlap the
 * requested interval. The kept fragments are turned into VideoFragment objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gardalor;
using Gardalor.Archiving;
using Gardalor.GUI;
using Gardalor.GUI.Archiving;
using Gardalor.NewArchive;

namespace GarvaNor
{
	internal class McmFragmentsReceiver : IOriginalFragmentsReceiver
	{
		private readonly IFramesDecodingService _frameDecodingService;
		private readonly IEnumerable<McmFileInfo> _mcmFilesInfo;

		public McmFragmentsReceiver(IFramesDecodingService frameDecodingService, IEnumerable<McmFileInfo> mcmFilesInfo)
		{
			if (frameDecodingService == null)
				throw new ArgumentNullException("frameDecodingService");
			_frameDecodingService = frameDecodingService;
			_mcmFilesInfo = mcmFilesInfo;
		}

		public List<VideoFragment> GetOriginalFragments(Guid srcId, DateTime fromTime, DateTime toTime, int maxObjectsNum, AuthInfo authInfo)
		{
			var currentPath = string.Empty;
			var currentPassword = string.Empty;

			// The loop does not stop at a match, so if several files contain srcId, the last one
			// wins.
			foreach (var mcmFileInfo in _mcmFilesInfo)
			{
				if (mcmFileInfo.TracksInfo.Find(info => info.ChannelId == srcId) != null)
				{
					currentPath = mcmFileInfo.FileName;
					currentPassword = mcmFileInfo.Password;
				}
			}

			// An unknown channel, or a matching file with an empty name, yields an empty list
			// instead of opening anything.
			if (string.IsNullOrEmpty(currentPath))
				return new List<VideoFragment>();

			// The using block disposes the passport even when the result is returned from inside
			// the loop.
			using (var mcmPassport = new McmPassport(_frameDecodingService, currentPath, true, currentPassword))
			{
				foreach (var kvp in mcmPassport.GetFragmentsInfo())
				{
					if (kvp.Key != srcId)
						continue;
					// A fragment from 10:00 to 10:05 is kept for a request from 10:04 to 10:20,
					// because its end is at or after the start and its start is at or before the
					// end. Fragments that only touch the interval's edges count. Take caps the
					// count after filtering, and each call mints new fragment ids.
					return kvp.Value.Where(fragment => fragment.EndTime.Value >= fromTime && fragment.StartTime.Value <= toTime).Take(maxObjectsNum).Select(fragment => new VideoFragment(Guid.NewGuid(), new FrameLink(kvp.Key, fragment.StartTime.Value, null), new FrameLink(kvp.Key, fragment.EndTime.Value, null), FragmentTypes.Video)).ToList();
				}
			}
			// This is reached when the passport has no entry for srcId.
			return new List<VideoFragment>();
		}
	}
}
