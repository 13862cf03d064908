/*
 * Builds the services and hands them to one PlayerWindow, then runs the WPF application with that
 * window until it closes. The services that must agree are created once and passed to several
 * users: the frames decoding service, the file storage and the digital signature service.
 */
using System;
using System.Windows;
using Gardalor;
using Gardalor.Archiving;
using Gardalor.GUI;
using Gardalor.GUI.ArchiveEpisodes;
using Gardalor.GUI.ChannelSelectors;
using Gardalor.GUI.Common;
using Gardalor.GUI.Common.ClientConfig;
using Gardalor.GUI.Common.VideoFramesProviding;
using Gardalor.GUI.GIS;
using Gardalor.GUI.GridControlToolPanel;
using Gardalor.GUI.Security.DigitalSignature;
using GarvaNor.Settings;
using GUISDK.GuiEngine;

namespace GarvaNor
{
	internal static class Program
	{
		/// <summary>
		/// Starts the player. An .mcm or signature file given as the first argument opens once the
		/// window is loaded.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			var application = new Application();
			// Shared by the file storage and the frames receiver fabric, so opening files and
			// decoding frames use one service.
			var framesDecodingService = new FramesDecodingService();
			// Also given to the config reader and the time zone provider, so all three see the
			// same open files.
			var mcmFilesStorage = new McmFilesStorage(framesDecodingService, new WindowPresenter());
			var digitalSignatureService = new DigitalSignatureService();
			// The viewer gets the same signature service the window uses.
			var playerWindow = new PlayerWindow(mcmFilesStorage, new ArchiveIntervalsProvider(), new VideoFrameExtractor(), new ArchiveFramesReceiverFabric(framesDecodingService), new PlayerAppTerminator(), new MultiServerConfigReader(), new UserInteractiveService(), new StubArchiveEventsReader(), new VirtualCommonConfigReader(mcmFilesStorage), new VideoCardsInfoProvider(), new McmTimeZoneSettingsProvider(mcmFilesStorage), new ClientConfigsProvider(), digitalSignatureService, new DigitalSignatureViewer(digitalSignatureService), new ArchiveExportService(), new DummyArchiveEpisodesGuiService(), new UserAuthenticationService());
			application.Run(playerWindow);
		}
	}
}
