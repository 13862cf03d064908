// Stand-in for the maker's localization library (namespaces Localization, Localization.Strings), which can't be had:
// English texts for the strings the player names.
using System.Collections.Generic;

namespace Localization
{
	public static class PlaybackSpeedProvider
	{
		public static List<double> GetPlaybackSpeeds()
		{
			return new List<double> { 0.25, 0.5, 1, 2, 4, 8 };
		}
	}
}

namespace Localization.Strings
{
	public static class GarvaNor
	{
		public static class Main
		{
			public static string AddMcmFile => "Open archive file...";
			public static string DeleteMcmFile => "Close";
			public static string DuplicateChannelFound => "The file holds a channel that is already open, so it was not added.";
			public static string McmPlayerExit => "Close the archive player?";
			public static string PasswordDialogTitle => "The archive file is protected by a password";
			public static string SetChannels => "Show checked channels";
			public static string AutoGridType => "Pick the grid size";
		}
	}

	public static class GUI
	{
		public static class ToolPanel
		{
			public static string Channels => "Channels";
			public static string Exit => "Exit";
		}

		public static class MainWindow
		{
			public static string ChannelSelectionDialogTitle => "Channels";
			public static string HideChannel => "Hide";
			public static string SwitchChannel => "Show {0}";
			public static string FullScreen => "Full screen";
		}
	}
}
