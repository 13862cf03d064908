/*
 * Holds data describing MCM files and their tracks. McmFileInfo keeps a file's path, password,
 * watermark, signature and time-zone data, plus a list of McmTrackInfo. Each McmTrackInfo
 * describes one channel: its number, id, name, archive rotation mode, sound flag and fish-eye
 * geometry. Other code locates a file by searching TracksInfo for a channel id.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Gardalor.Archiving.MCM;
using Gardalor.GUI;
using Gardalor.GUI.Security.DigitalSignature;

namespace GarvaNor {
	public class McmTrackInfo
	{
		public McmTrackInfo(
			int channelNum, 
			string channelName, 
			System.Guid channelId, 
			Gardalor.Config.RotationModes archiveRotationMode,
			bool isSoundOn,
			float fishEyeCenterX,
			float fishEyeCenterY,
			float fishEyeRadius,
			byte fishEyeCameraPosition)
		{
			ChannelNum = channelNum;
			ChannelName = channelName;
			ChannelId = channelId;
			ArchiveRotationMode = archiveRotationMode;
			IsSoundOn = isSoundOn;
			FishEyeCenterX = fishEyeCenterX;
			FishEyeCenterY = fishEyeCenterY;
			FishEyeRadius = fishEyeRadius;
			FishEyeCameraPosition = fishEyeCameraPosition;
		}

		/// <summary>
		/// Only the radius decides this. A radius of 0.45 gives true, while 0 or a negative radius
		/// gives false.
		/// </summary>
		public bool IsFishEyeChannel
		{
			get
			{
				return FishEyeRadius > 0;
			}
		}

		public readonly int ChannelNum;
		public readonly System.Guid ChannelId;
		/// <summary>
		/// ChannelName is the only track field that can change after construction.
		/// </summary>
		public string ChannelName;
		public readonly Gardalor.Config.RotationModes ArchiveRotationMode;
		public readonly bool IsSoundOn;
		public readonly float FishEyeCenterX;
		public readonly float FishEyeCenterY;
		public readonly float FishEyeRadius;
		public readonly byte FishEyeCameraPosition;
	}

	public class McmFileInfo {
		public McmFileInfo(string fileName)
		{
			FileName = fileName;
			TracksInfo = new List<McmTrackInfo>();
		}

		public ImageSource Watermark { get; set; }
		/// <summary>
		/// The property has no setter, but the list itself is mutable, so tracks are added after
		/// the file info is created.
		/// </summary>
		public List<McmTrackInfo> TracksInfo { get; }
		public string FileName { get; }
		public string Password { get; set; }
		public DigitalSignatureInfo SignatureInfo { get; set; }
		public McmTimeZoneData TimeZoneData { get; set; }
	}
}
