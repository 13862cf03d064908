using System;
using System.IO;
using System.Linq;
using Gardalor.Archiving;
using GarvaNor;
using GarvaNor.Settings;
using Xunit;

public class StorageTests
{
	private static readonly Guid Gate = Guid.NewGuid();
	private static readonly Guid Yard = Guid.NewGuid();

	/// <summary>
	/// Written once for the whole class; each test opens it in a storage of its own. Gate has its
	/// own time zone and a fragment, Yard neither.
	/// </summary>
	private static readonly string File1 = McmFiles.Write(
		"<mcm exportTimeZone='Europe/Berlin'>" +
		McmFiles.Track(Gate, "Gate", "timeZone='Asia/Tokyo'", "<fragment start='2026-12-01T10:00:00Z' end='2026-12-01T10:05:00Z' />") +
		McmFiles.Track(Yard, "Yard") + "<signature>signed</signature></mcm>");

	[Fact]
	public void OpenedFileGivesItsChannelsTimeZonesAndSignature()
	{
		var storage = McmFiles.Storage();
		Assert.True(storage.TryAddFile(File1));
		Assert.Equal(new[] { Gate, Yard }, storage.Channels);
		Assert.Equal(2, storage.ChannelsCount);
		Assert.Equal(1, storage.FilesCount);
		var file = storage.Files.Single();
		Assert.Equal("Europe/Berlin", file.TimeZoneData.ExportTimeZoneId);
		Assert.Equal("Asia/Tokyo", file.TimeZoneData.TimeZoneIdsByChannelIds[Gate]);
		// A channel with no time zone of its own gets no entry.
		Assert.False(file.TimeZoneData.TimeZoneIdsByChannelIds.ContainsKey(Yard));
		Assert.Equal("signed", file.SignatureInfo.Signature);
		Assert.Equal("Gate", file.TracksInfo[0].ChannelName);
	}

	[Fact]
	public void FileWithAnOpenChannelIsRefused()
	{
		var storage = McmFiles.Storage();
		var raised = 0;
		storage.DublicateChannelFound += () => raised++;
		storage.TryAddFile(File1);
		// One new channel doesn't let in a file that also holds the open Yard.
		var other = McmFiles.Write("<mcm>" + McmFiles.Track(Guid.NewGuid(), "New") + McmFiles.Track(Yard, "Yard") + "</mcm>");
		Assert.False(storage.TryAddFile(other));
		Assert.Equal(1, raised);
		Assert.Equal(1, storage.FilesCount);
	}

	[Fact]
	public void ProtectedFileAsksUntilThePasswordIsRightAndKeepsIt()
	{
		var fileName = McmFiles.Write("<mcm password='secret'>" +
			McmFiles.Track(Gate, "Gate", "", "<fragment start='2026-12-01T10:00:00Z' end='2026-12-01T10:05:00Z' />") + "</mcm>");
		// Answers "wrong" first, then "secret", so the dialog is shown twice.
		var presenter = new McmFiles.PasswordPresenter(new[] { "wrong", "secret" });
		var storage = new McmFilesStorage(new FramesDecodingService(), presenter);
		Assert.True(storage.TryAddFile(fileName));
		Assert.Equal(2, presenter.Asked);
		Assert.Equal("secret", storage.Files.Single().Password);

		// The timeline's fragments reader opens the file again with the password kept.
		var fragments = new McmFragmentsReceiver(new FramesDecodingService(), storage.Files).GetOriginalFragments(Gate, DateTime.MinValue, DateTime.MaxValue, 100, null);
		Assert.Equal(new DateTime(2026, 12, 1, 10, 5, 0, DateTimeKind.Utc), Assert.Single(fragments).End.Time);

		// This storage gets no password, so the protected file is refused and nothing is kept.
		var cancelled = McmFiles.Storage();
		Assert.False(cancelled.TryAddFile(fileName));
		Assert.Empty(cancelled.Files);
	}

	[Fact]
	public void FragmentsAreReadForTheChannelThatAFileHolds()
	{
		var storage = McmFiles.Storage();
		storage.TryAddFile(File1);
		var receiver = new McmFragmentsReceiver(new FramesDecodingService(), storage.Files);
		var fragment = Assert.Single(receiver.GetOriginalFragments(Gate, DateTime.MinValue, DateTime.MaxValue, 100, null));
		Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc), fragment.Start.Time);
		Assert.Equal(Gate, fragment.Start.SrcId);
		// A channel without fragments, or one in no file, gives an empty result, not an error.
		Assert.Empty(receiver.GetOriginalFragments(Yard, DateTime.MinValue, DateTime.MaxValue, 100, null));
		Assert.Empty(receiver.GetOriginalFragments(Guid.NewGuid(), DateTime.MinValue, DateTime.MaxValue, 100, null));
	}

	[Fact]
	public void DeletedFileTakesItsChannelsAlong()
	{
		var storage = McmFiles.Storage();
		storage.TryAddFile(File1);
		storage.DeleteFile(File1);
		Assert.Empty(storage.Channels);
		// Deleting the file frees its channels, so the same file can be added again.
		Assert.True(storage.TryAddFile(File1));
	}

	[Fact]
	public void ConfigHoldsAnObjectPerFileWithItsChannels()
	{
		var storage = McmFiles.Storage();
		storage.TryAddFile(File1);
		var second = McmFiles.Write("<mcm>" + McmFiles.Track(Guid.NewGuid(), "Road") + "</mcm>");
		storage.TryAddFile(second);
		var root = new VirtualCommonConfigReader(storage).GetCommonConfig().ChannelsConfig.RootSecObject;
		// One child object per file, named without its folder, in the order added.
		Assert.Equal(new[] { Path.GetFileName(File1), Path.GetFileName(second) }, root.ChildObject.Select(o => o.Name));
		Assert.Equal(new[] { "Gate", "Yard" }, root.ChildObject[0].Channels.Select(c => c.Name));
		// 2 channels from the first file plus 1 from the second.
		Assert.Equal(3, root.GetAllChannels().Count);
	}

	[Fact]
	public void SignatureAndTimeZonesComeFromTheFileThatHoldsTheChannel()
	{
		var storage = McmFiles.Storage();
		storage.TryAddFile(File1);
		var signatures = new McmSignatureProvider(storage);
		// Yard has no signature of its own; the file's signature covers every channel in it.
		Assert.Equal("signed", signatures.FindSignatureForChannel(Yard).Signature);
		Assert.Null(signatures.FindSignatureForChannel(Guid.NewGuid()));

		var timeZones = new McmTimeZoneSettingsProvider(storage);
		Assert.Equal(TimeZoneConverter.TZConvert.GetTimeZoneInfo("Asia/Tokyo"), timeZones.GetCameraTimeZoneOrLocal(Gate));
		Assert.Equal(TimeZoneInfo.Local, timeZones.GetCameraTimeZoneOrLocal(Yard));
		Assert.Equal(TimeZoneInfo.Local, timeZones.GetCameraTimeZoneOrLocal(Guid.NewGuid()));
		// A blank or unknown id falls back to the local zone.
		Assert.Equal(TimeZoneInfo.Local, McmTimeZoneSettingsProvider.GetTimeZoneByIdOrLocal(" "));
		Assert.Equal(TimeZoneInfo.Local, McmTimeZoneSettingsProvider.GetTimeZoneByIdOrLocal("Nowhere/Unknown"));

		var all = timeZones.AllUsedTimeZones;
		// The local zone comes first, and no zone is listed twice.
		Assert.Equal(TimeZoneInfo.Local, all[0]);
		Assert.Equal(all.Count, all.Distinct().Count());
		Assert.Contains(TimeZoneConverter.TZConvert.GetTimeZoneInfo("Europe/Berlin"), all);
		Assert.Contains(TimeZoneConverter.TZConvert.GetTimeZoneInfo("Asia/Tokyo"), all);
	}
}
