/*
 * Contract for a service that holds loaded MCM files, exposes their channels and counts, and
 * signals duplicate channels.
 */
using System;
using System.Collections.Generic;
using Gardalor;
using Gardalor.Archiving;

namespace GarvaNor
{
	internal interface IMcmFilesStorage : IService
	{
		event Action DublicateChannelFound;

		IList<McmFileInfo> Files { get; }

		int FilesCount { get; }

		int ChannelsCount { get; }

		IEnumerable<Guid> Channels { get; }

		void DeleteFile(string fileName);

		bool TryAddFile(string fileName);
	}
}
