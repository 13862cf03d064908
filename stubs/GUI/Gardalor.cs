// Stand-in for the maker's GUI SDK (namespace Gardalor and its archive, config and live-channel types), which can't be had: only the members the player calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Serialization;
using Gardalor.Config;

namespace Gardalor
{
	public interface IService
	{
	}

	public interface ISecObjectDescription
	{
		string Name { get; }

		IEnumerable<IChannelDescription> Channels { get; }

		IEnumerable<ISecObjectDescription> ChildObject { get; }
	}

	public interface IChannelDescription
	{
		Guid Id { get; }

		string Name { get; }

		SecChannel ConstructSecChannel();
	}

	public class AuthInfo
	{
	}

	public static class Logger
	{
		public static void Warning(string message)
		{
			System.Diagnostics.Trace.TraceWarning(message);
		}

		public static void Exception(Exception exception, string message)
		{
			GUISDK.Helpers.Log.Write(exception, message);
		}
	}

	public interface ITimeZoneSettingsProvider
	{
		bool ConsiderTimeZones { get; }

		List<TimeZoneInfo> AllUsedTimeZones { get; }

		TimeZoneInfo GetCameraTimeZoneOrLocal(Guid cameraId);
	}

	public interface IToolPanelMouseController
	{
		event Action OnGridMouseDown;

		event MouseEventHandler MouseOver;
	}

	public interface IPanelLogoExternalData
	{
		void ShowAboutWindow();
	}

	public interface IUserAuthenticationService
	{
	}

	/// <summary>
	/// Sign-in is not part of this stand-in: the player opens files without a user.
	/// </summary>
	public class UserAuthenticationService : IUserAuthenticationService
	{
	}
}

namespace Gardalor.GuiSdk
{
	public static class Log
	{
		public static void Trace(string message)
		{
			System.Diagnostics.Trace.WriteLine(message);
		}
	}
}

namespace Gardalor.Archiving
{
	public interface IArchiveEventsReader : IDisposable
	{
		List<EventTypeInfo> GetEventTypes(bool? onlyUnifiedLogEvents, bool isOnlyWithGuiName);

		List<RawChannelInfo> GetChannels(Guid? filteredPlugin);

		FindSpecialEventsResult FindSpecialEvents(SpecialEventsSearchParams searchParams);

		FindSpecialEventsResult FindSpecialSystemEvents(SpecialEventsSearchParams searchParams);

		bool FindVideoFrameNearest(Guid srcId, DateTime time, out int width, out int height, out int stride, out int format, out byte[] bytes, out DateTime? frameTime, ArchiveFrameSearchDirection dir = ArchiveFrameSearchDirection.Nearest);

		Task<FindUnifiedLogEventsResult> FindUnifiedLogEventsAsync(UnifiedLogEventsSearchParams searchParams);
	}

	public class EventTypeInfo
	{
	}

	public class RawChannelInfo
	{
	}

	public class SpecialEventsSearchParams
	{
	}

	public class FindSpecialEventsResult
	{
	}

	public class UnifiedLogEventsSearchParams
	{
	}

	public class FindUnifiedLogEventsResult
	{
	}

	public enum ArchiveFrameSearchDirection
	{
		Nearest,
		Backward,
		Forward
	}

	public enum FragmentTypes
	{
		Video,
		Audio
	}

	public class FrameLink
	{
		public FrameLink(Guid srcId, DateTime time, Guid? frameId)
		{
			SrcId = srcId;
			Time = time;
			FrameId = frameId;
		}

		public Guid SrcId { get; }

		public DateTime Time { get; }

		public Guid? FrameId { get; }
	}

	public class VideoFragment
	{
		public VideoFragment(Guid id, FrameLink start, FrameLink end, FragmentTypes type)
		{
			Id = id;
			Start = start;
			End = end;
			Type = type;
		}

		public Guid Id { get; }

		public FrameLink Start { get; }

		public FrameLink End { get; }

		public FragmentTypes Type { get; }
	}

	public interface IFramesDecodingService
	{
	}

	/// <summary>
	/// Video decoding is not part of this stand-in: no frame is ever decoded.
	/// </summary>
	public class FramesDecodingService : IFramesDecodingService
	{
	}

	public interface IArchiveIntervalsProvider
	{
	}

	/// <summary>
	/// The recorded intervals come from the opened files' fragments; this stand-in adds none.
	/// </summary>
	public class ArchiveIntervalsProvider : IArchiveIntervalsProvider
	{
	}
}

namespace Gardalor.Archiving.MCM
{
	public class McmTimeZoneData
	{
		public string ExportTimeZoneId { get; set; }

		public Dictionary<Guid, string> TimeZoneIdsByChannelIds { get; } = new Dictionary<Guid, string>();
	}
}

namespace Gardalor.Config
{
	public interface ICommonConfigReader
	{
		CommonConfig GetCommonConfig();
	}

	public class CommonConfig
	{
		public ChannelsConfig ChannelsConfig { get; } = new ChannelsConfig();
	}

	public class ChannelsConfig
	{
		public SecObject RootSecObject { get; } = new SecObject();

		public void AddChannel(SecObject secObject, SecChannel channel)
		{
			secObject.Channels.Add(channel);
		}
	}

	public class SecObject : ISecObjectDescription
	{
		public string Name { get; set; }

		public List<SecChannel> Channels { get; } = new List<SecChannel>();

		public List<SecObject> ChildObject { get; } = new List<SecObject>();

		IEnumerable<IChannelDescription> ISecObjectDescription.Channels => Channels;

		IEnumerable<ISecObjectDescription> ISecObjectDescription.ChildObject => ChildObject;

		/// <summary>
		/// The object's own channels and those of every object below it.
		/// </summary>
		public List<SecChannel> GetAllChannels()
		{
			return Channels.Concat(ChildObject.SelectMany(child => child.GetAllChannels())).ToList();
		}
	}

	public class SecChannel : IChannelDescription
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public List<Guid> AttachedAnalysts { get; } = new List<Guid>();

		public Dictionary<Guid, string> AnalystsSettings { get; } = new Dictionary<Guid, string>();

		/// <summary>
		/// A copy of the channel, analysts and their settings included.
		/// </summary>
		public SecChannel ConstructSecChannel()
		{
			var channel = new SecChannel { Id = Id, Name = Name };
			channel.AttachedAnalysts.AddRange(AttachedAnalysts);
			foreach (var settings in AnalystsSettings)
				channel.AnalystsSettings.Add(settings.Key, settings.Value);
			return channel;
		}
	}

	public enum RotationModes
	{
		None,
		Rotate90,
		Rotate180,
		Rotate270
	}

	/// <summary>
	/// Square grids, smallest first.
	/// </summary>
	public enum GridTypes
	{
		Grid1x1,
		Grid2x2,
		Grid3x3,
		Grid4x4,
		Grid5x5
	}

	public static class GridTypesExtensions
	{
		public static int TypeCapacity(this GridTypes gridType)
		{
			var side = (int)gridType + 1;
			return side * side;
		}
	}
}

namespace Gardalor.Util
{
	public static class SerializationHelper
	{
		/// <summary>
		/// The value as XML, or null when it can't be serialized.
		/// </summary>
		public static string TrySerialize<T>(T value)
		{
			try
			{
				var writer = new StringWriter();
				new XmlSerializer(typeof(T)).Serialize(writer, value);
				return writer.ToString();
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}
	}
}

namespace FishEye
{
	public enum FishEyeCameraPosition
	{
		Ceiling,
		Wall,
		Floor
	}

	public class FishEyeSettings
	{
		public float FishEyeRadius { get; set; }

		public FishEyeCameraPosition CameraPosition { get; set; }

		public System.Windows.Point ViewCenter { get; set; }
	}
}

namespace Gardalor.CoreCubesApi
{
	public class CoreEvent
	{
	}
}

namespace Gardalor.RealTimeFrameProviding
{
	public interface IRtChannelsController
	{
	}

	public interface IRtChannelsProvider
	{
	}

	public class RealTimeCameraChannel
	{
		public RealTimeCameraChannel(bool available, bool supportsGetFirstFrameInTheBackground)
		{
			Available = available;
			SupportsGetFirstFrameInTheBackground = supportsGetFirstFrameInTheBackground;
		}

		public bool Available { get; }

		public bool SupportsGetFirstFrameInTheBackground { get; }
	}
}
