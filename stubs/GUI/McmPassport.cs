// Stand-in for the maker's .mcm archive reader (namespace Gardalor.NewArchive), which can't be had: it reads
// the stand-in .mcm format, an XML file that the README describes, with the members the player calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Gardalor.Archiving;
using Gardalor.Archiving.MCM;
using Gardalor.Config;

namespace Gardalor.NewArchive
{
	/// <summary>
	/// The file has a password and the one given is not it.
	/// </summary>
	public class McmPasswordException : Exception
	{
		public McmPasswordException(string fileName)
			: base("Wrong password for " + fileName)
		{
		}
	}

	public class McmTrack
	{
		public int Num { get; set; }
		public Guid Id { get; set; }
		public string Name { get; set; }
		public RotationModes Rotation { get; set; }
		public bool IsSoundOn { get; set; }
		public float FishEyeCenterX { get; set; }
		public float FishEyeCenterY { get; set; }
		public float FishEyeRadius { get; set; }
		public byte FishEyePosition { get; set; }
	}

	public class McmFragment
	{
		public DateTime? StartTime { get; set; }
		public DateTime? EndTime { get; set; }
	}

	/// <summary>
	/// An opened .mcm file. The whole file is read when it opens, so nothing stays open.
	/// </summary>
	public class McmPassport : IDisposable
	{
		private readonly XElement _root;

		public McmPassport(IFramesDecodingService framesDecodingService, string fileName, bool readOnly, string password)
		{
			_root = XDocument.Load(fileName).Root;
			var filePassword = (string)_root.Attribute("password");
			if (!string.IsNullOrEmpty(filePassword) && filePassword != password)
				throw new McmPasswordException(fileName);
			Tracks = _root.Elements("track").Select(track => new McmTrack
			{
				Num = (int?)track.Attribute("num") ?? 0,
				Id = (Guid)track.Attribute("id"),
				Name = (string)track.Attribute("name"),
				Rotation = (RotationModes)Enum.Parse(typeof(RotationModes), (string)track.Attribute("rotation") ?? "None"),
				IsSoundOn = (bool?)track.Attribute("sound") ?? false,
				FishEyeCenterX = (float?)track.Attribute("fishEyeCenterX") ?? 0,
				FishEyeCenterY = (float?)track.Attribute("fishEyeCenterY") ?? 0,
				FishEyeRadius = (float?)track.Attribute("fishEyeRadius") ?? 0,
				FishEyePosition = (byte)((int?)track.Attribute("fishEyePosition") ?? 0)
			}).ToList();
			TimeZoneData = new McmTimeZoneData { ExportTimeZoneId = (string)_root.Attribute("exportTimeZone") };
			foreach (var track in _root.Elements("track").Where(track => track.Attribute("timeZone") != null))
				TimeZoneData.TimeZoneIdsByChannelIds[(Guid)track.Attribute("id")] = (string)track.Attribute("timeZone");
			Signature = (string)_root.Element("signature");
			var watermark = (string)_root.Element("watermark");
			Watermark = watermark == null ? null : Convert.FromBase64String(watermark);
		}

		public List<McmTrack> Tracks { get; }

		public McmTimeZoneData TimeZoneData { get; }

		/// <summary>
		/// Null when the file is not signed.
		/// </summary>
		public string Signature { get; }

		/// <summary>
		/// The watermark image's bytes, or null when the file has none.
		/// </summary>
		public byte[] Watermark { get; }

		/// <summary>
		/// Each track's recorded fragments, by channel id.
		/// </summary>
		public Dictionary<Guid, List<McmFragment>> GetFragmentsInfo()
		{
			return _root.Elements("track").ToDictionary(
				track => (Guid)track.Attribute("id"),
				track => track.Elements("fragment").Select(fragment => new McmFragment
				{
					StartTime = (DateTime?)fragment.Attribute("start"),
					EndTime = (DateTime?)fragment.Attribute("end")
				}).ToList());
		}

		public void Dispose()
		{
		}
	}
}
