/*
 * Holds the opened archive files and the channels taken from their tracks. Adding a file opens its
 * passport, asks for a password again each time the file refuses one, and keeps a copy of the
 * track data, password, time zone, signature and watermark. A file is refused as a whole if any of
 * its tracks has a channel that is already open. In that case DublicateChannelFound is raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Gardalor.Archiving;
using Gardalor.GUI.Security.DigitalSignature;
using Gardalor.NewArchive;
using GUISDK.GuiEngine;

namespace GarvaNor
{
	/// <summary>
	/// The opened archive files. A file is read once when it is added; a file that holds a channel
	/// already open is refused.
	/// </summary>
	internal class McmFilesStorage : IMcmFilesStorage
	{
		private readonly IFramesDecodingService _framesDecodingService;
		private readonly IWindowPresenter _windowPresenter;
		private readonly List<McmFileInfo> _files = new List<McmFileInfo>();

		public McmFilesStorage(IFramesDecodingService framesDecodingService, IWindowPresenter windowPresenter)
		{
			_framesDecodingService = framesDecodingService;
			_windowPresenter = windowPresenter;
		}

		public event Action DublicateChannelFound;

		public IList<McmFileInfo> Files => _files;

		public int FilesCount => _files.Count;

		public int ChannelsCount => Channels.Count();

		/// <summary>
		/// Distinct list built on each read, so ChannelsCount counts a channel once even across
		/// files.
		/// </summary>
		public IEnumerable<Guid> Channels => _files.SelectMany(file => file.TracksInfo).Select(track => track.ChannelId).Distinct().ToList();

		public void DeleteFile(string fileName)
		{
			// Exact string match, so every entry with that name is removed.
			_files.RemoveAll(file => file.FileName == fileName);
		}

		/// <summary>
		/// A file that refuses the password is asked for it again until it opens or the user
		/// cancels.
		/// </summary>
		public bool TryAddFile(string fileName)
		{
			// The first attempt uses no password. Each later attempt uses the last one the user
			// entered.
			string password = null;
			while (true)
			{
				try
				{
					// The passport is disposed when the inner call returns, so everything kept
					// must be copied out before that.
					using (var mcmPassport = new McmPassport(_framesDecodingService, fileName, true, password))
						return TryAddFile(fileName, password, mcmPassport);
				}
				catch (McmPasswordException)
				{
					var passwordDialog = new PasswordDialogContentVm();
					// Cancelling the dialog ends the loop, and no file is added.
					if (!_windowPresenter.ShowDialog(passwordDialog))
						return false;
					password = passwordDialog.Password;
				}
			}
		}

		private bool TryAddFile(string fileName, string password, McmPassport mcmPassport)
		{
			// Takes the channel snapshot once, rather than rebuilding it for each track.
			var channels = Channels;
			if (mcmPassport.Tracks.Any(track => channels.Contains(track.Id)))
			{
				DublicateChannelFound?.Invoke();
				return false;
			}
			var fileInfo = new McmFileInfo(fileName)
			{
				Password = password,
				TimeZoneData = mcmPassport.TimeZoneData,
				SignatureInfo = mcmPassport.Signature == null ? null : new DigitalSignatureInfo(mcmPassport.Signature)
			};
			// Track data is copied into McmTrackInfo, so it stays available after the passport is
			// disposed.
			fileInfo.TracksInfo.AddRange(mcmPassport.Tracks.Select(track => new McmTrackInfo(track.Num, track.Name, track.Id, track.Rotation, track.IsSoundOn, track.FishEyeCenterX, track.FishEyeCenterY, track.FishEyeRadius, track.FishEyePosition)));
			if (mcmPassport.Watermark != null)
				SetWatermark(fileInfo, mcmPassport.Watermark);
			_files.Add(fileInfo);
			return true;
		}

		private static void SetWatermark(McmFileInfo fileInfo, byte[] image)
		{
			var watermark = new BitmapImage();
			watermark.BeginInit();
			// OnLoad reads the whole stream during EndInit, so the image does not depend on the
			// stream afterwards.
			watermark.CacheOption = BitmapCacheOption.OnLoad;
			watermark.StreamSource = new MemoryStream(image);
			watermark.EndInit();
			// Freezing makes the bitmap read-only, so it can be used from threads other than the
			// one that created it.
			watermark.Freeze();
			fileInfo.Watermark = watermark;
		}
	}
}
