/*
 * Main player window: it hosts the grid built by GridController, the timeline panel and a side
 * tool panel, and serves as IMcmToolPanelExternalData for that panel and for context menus. MCM
 * files reach IMcmFilesStorage through a file dialog or through the first command-line argument,
 * which is handled once on load. After each change, the channel set passes through SetChannels,
 * which can rebuild the grid and always raises ConfigChanged. The _needToReinitOnGridTypeChanged
 * flag stops a rebuild done by SetChannels from being repeated by the GridTypeChanged handler.
 * Closing the window disposes the controller and terminates the application.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Gardalor;
using Gardalor.Archiving;
using Gardalor.Config;
using Gardalor.GUI;
using Gardalor.GUI.ArchiveEpisodes;
using Gardalor.GUI.ChannelSelectors;
using Gardalor.GUI.Common;
using Gardalor.GUI.Common.ClientConfig;
using Gardalor.GUI.Common.VideoFramesProviding;
using Gardalor.GUI.GIS;
using Gardalor.GUI.GridControlToolPanel;
using Gardalor.GUI.Security.DigitalSignature;
using GUISDK;
using GUISDK.Controls;
using GUISDK.SidePanel;
using GUISDK.Themes;
using Localization.Strings;
using Microsoft.Win32;
using TimeZoneConverter;

namespace GarvaNor
{
	internal partial class PlayerWindow : Window, IMcmToolPanelExternalData, IToolPanelMouseController, IPanelLogoExternalData
	{
		private readonly IMcmFilesStorage _mcmFilesStorage;

		private readonly IPlayerAppTerminator _appTerminator;

		private readonly IDigitalSignatureViewer _digitalSignatureViewer;

		private readonly IDigitalSignatureService _digitalSignatureService;

		private readonly IUserInteractiveService _userInteractiveService;

		private readonly IVideoCardsInfoProvider _videoCardsInfoProvider;

		private readonly ICommonConfigReader _commonConfigReader;

		/// <summary>
		/// Set by SetChannels just before it raises GridTypeChanged, so the handler attached in
		/// PlayerWindow_OnLoaded skips its own ReInit once and clears the flag; it is also cleared
		/// when the controller itself reports a grid type change.
		/// </summary>
		private bool _needToReinitOnGridTypeChanged;

		/// <summary>
		/// Path from the first command-line argument, consumed and cleared in
		/// PlayerWindow_OnLoaded.
		/// </summary>
		private string _loadFilename;

		/// <summary>
		/// Explicit interface event mapped onto the private GridsMouseLeftButtonDown, which
		/// RaiseGridClicked fires when GridController reports a click.
		/// </summary>
		event Action IToolPanelMouseController.OnGridMouseDown
		{
			add
			{
				GridsMouseLeftButtonDown += value;
			}
			remove
			{
				GridsMouseLeftButtonDown -= value;
			}
		}

		/// <summary>
		/// Subscribers are attached straight to the window's PreviewMouseMove, so they see mouse
		/// moves anywhere in the window.
		/// </summary>
		event MouseEventHandler IToolPanelMouseController.MouseOver
		{
			add
			{
				PreviewMouseMove += value;
			}
			remove
			{
				PreviewMouseMove -= value;
			}
		}

		public event Action ConfigChanged;

		private event Action GridsMouseLeftButtonDown;

		public event Action ExternalDataInitialized;

		public event Action GridTypeChanged;

		public IEnumerable<Guid> AllChannels => _mcmFilesStorage.Channels;

		/// <summary>
		/// Reads the common config again on every access.
		/// </summary>
		public ISecObjectDescription RootSecObjectDescription => _commonConfigReader.GetCommonConfig().ChannelsConfig.RootSecObject;

		public GridController GridController { get; private set; }

		/// <summary>
		/// Only the first six dependencies are null-checked; the rest are stored or passed on as
		/// given. InitializeComponent must run before CorrectToolPanelComponentsExternalData,
		/// because that method reads the tool panel logos the XAML creates.
		/// </summary>
		public PlayerWindow(IMcmFilesStorage mcmFilesStorage, IArchiveIntervalsProvider archiveIntervalsProvider, VideoFrameExtractor videoFrameExtractor, IArchiveFramesReceiverFabric archiveFramesReceiverFabric, IPlayerAppTerminator appTerminator, IMultiServerConfigReader multiServerConfigReader, IUserInteractiveService userInteractiveService, IArchiveEventsReader archiveEventsReader, ICommonConfigReader commonConfigReader, IVideoCardsInfoProvider videoCardsInfoProvider, ITimeZoneSettingsProvider timeZoneSettingsProvider, IClientConfigsProvider clientConfigsProvider, IDigitalSignatureService digitalSignatureService, IDigitalSignatureViewer digitalSignatureViewer, IArchiveExportService archiveExportService, IArchiveEpisodesGuiService archiveEpisodesGuiService, IUserAuthenticationService userAuthenticationService)
		{
			if (mcmFilesStorage == null)
			{
				throw new ArgumentNullException("mcmFilesStorage");
			}
			if (archiveIntervalsProvider == null)
			{
				throw new ArgumentNullException("archiveIntervalsProvider");
			}
			if (videoFrameExtractor == null)
			{
				throw new ArgumentNullException("videoFrameExtractor");
			}
			if (archiveFramesReceiverFabric == null)
			{
				throw new ArgumentNullException("archiveFramesReceiverFabric");
			}
			if (appTerminator == null)
			{
				throw new ArgumentNullException("appTerminator");
			}
			if (multiServerConfigReader == null)
			{
				throw new ArgumentNullException("multiServerConfigReader");
			}
			_mcmFilesStorage = mcmFilesStorage;
			_appTerminator = appTerminator;
			_userInteractiveService = userInteractiveService;
			_commonConfigReader = commonConfigReader;
			_digitalSignatureService = digitalSignatureService;
			_digitalSignatureViewer = digitalSignatureViewer;
			_videoCardsInfoProvider = videoCardsInfoProvider;
			InitializeComponent();
			CorrectToolPanelComponentsExternalData();
			GridController = new GridController(_mcmFilesStorage, archiveIntervalsProvider, videoFrameExtractor, archiveFramesReceiverFabric, archiveEventsReader, commonConfigReader, this, _digitalSignatureService, timeZoneSettingsProvider, clientConfigsProvider, archiveExportService, archiveEpisodesGuiService, userAuthenticationService);
			GridController.GridsMouseLeftButtonDown += RaiseGridClicked;
			_mcmFilesStorage.DublicateChannelFound += DublicateChannelFound;
			// Element 0 is the executable path, so index 1 is the first user argument; any further
			// arguments are ignored.
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			if (commandLineArgs.Length > 1)
			{
				_loadFilename = commandLineArgs[1];
			}
			LocationChanged += GridController.NotifyLocationChanged;
			GridController.GridTypeChanged += OnGridTypeChanged;
			SdkGui.InitializeStandartResources();
		}

		public IEnumerable<Guid> GetDisplayedChannels()
		{
			return GridController.DisplayedChannels;
		}

		public void RemoveMcmFile(string fileName)
		{
			_mcmFilesStorage.DeleteFile(fileName);
		}

		/// <summary>
		/// If the dialog is cancelled, nothing changes.
		/// </summary>
		public void AddMcmFile()
		{
			OpenFileDialog dlg = new OpenFileDialog
			{
				DefaultExt = "*.mcm",
				Filter = "MCM Files|*.mcm"
			};
			if (dlg.ShowDialog() == true)
			{
				// The result of TryAddFile is ignored, and the grid is rebuilt either way. The
				// displayed channels are kept; only when none are displayed is the full storage
				// channel set used. For example, an empty grid plus one new file with two channels
				// ends up showing those two.
				_mcmFilesStorage.TryAddFile(dlg.FileName);
				IEnumerable<Guid> availableChannels = GetDisplayedChannels();
				if (!availableChannels.Any())
				{
					availableChannels = AllChannels;
				}
				SetChannels(availableChannels, isAutoGridSelectEnabled: false, reinit: true);
			}
		}

		/// <summary>
		/// When isAutoGridSelectEnabled is set, the grid type is sized to the channel count first.
		/// When reinit is set, the grid is rebuilt and GridTypeChanged is raised with the flag set,
		/// so the OnLoaded handler does not rebuild a second time from all storage channels.
		/// ConfigChanged is raised in every case.
		/// </summary>
		public void SetChannels(IEnumerable<Guid> availableChannels, bool isAutoGridSelectEnabled, bool reinit)
		{
			if (isAutoGridSelectEnabled)
			{
				GridController.UpdateSelectedGridType(availableChannels.Count());
			}
			if (reinit)
			{
				_needToReinitOnGridTypeChanged = true;
				ReInit(availableChannels);
				GridTypeChanged?.Invoke();
			}
			OnGridConfigChanged();
		}

		/// <summary>
		/// Handles GridController's own grid type change. It clears the flag, so the OnLoaded
		/// handler on GridTypeChanged rebuilds with all storage channels, and then notifies config
		/// listeners.
		/// </summary>
		private void OnGridTypeChanged()
		{
			_needToReinitOnGridTypeChanged = false;
			GridTypeChanged?.Invoke();
			OnGridConfigChanged();
		}

		/// <summary>
		/// Replaces the grid content and the timeline panel with the ones from GridController. A
		/// time zone is set only when exactly one file is loaded: its export time zone id is
		/// resolved with TZConvert, falling back to the local zone if the id is blank or unknown.
		/// With zero or several files, the controller's time zone is left unchanged.
		/// </summary>
		private void ReInit(IEnumerable<Guid> availableChannels)
		{
			PlaceForGrid.Content = GridController.ReInitGrid(availableChannels);
			BottomPanel.Content = GridController.TimelinePanel;
			if (_mcmFilesStorage.Files.Count == 1)
			{
				string timeZoneId = _mcmFilesStorage.Files.First().TimeZoneData.ExportTimeZoneId;
				TimeZoneInfo video_tz = TimeZoneInfo.Local;
				if (string.IsNullOrWhiteSpace(timeZoneId) || !TZConvert.TryGetTimeZoneInfo(timeZoneId, out video_tz))
				{
					Logger.Warning("The system does not have time zone with id =" + timeZoneId + "We use local. {89C4C589-5F27-4D0F-B194-A962AA00068B}");
					video_tz = TimeZoneInfo.Local;
				}
				GridController.SetTimeZone(video_tz);
			}
		}

		private void DublicateChannelFound()
		{
			_userInteractiveService.ShowInfo(Localization.Strings.GarvaNor.Main.DuplicateChannelFound);
		}

		private void PlayerWindow_OnLoaded(object sender, RoutedEventArgs e)
		{
			// The grid type is chosen from the stored channel count before the first build, so the
			// layout fits every stored channel.
			GridController.UpdateSelectedGridType(_mcmFilesStorage.ChannelsCount);
			ReInit(_mcmFilesStorage.Channels);
			McmToolPanelButton exitButton = new McmToolPanelButton(Localization.Strings.GUI.ToolPanel.Exit, PathIconDictionary.GetTemplateByName("Exit32Px"));
			exitButton.SelectedByUser += exitButton_SelectedByUser;
			McmPlayerToolPanel.Initialize(new ISidePanelButton[]
			{
				new ChannelsSelectorButton(this, _mcmFilesStorage),
				exitButton
			}, false);
			// Raised after the tool panel is initialised and before the GridTypeChanged handler
			// below is attached.
			ExternalDataInitialized?.Invoke();
			// Attached only here, so a GridTypeChanged raised before this point causes no rebuild.
			GridTypeChanged += delegate
			{
				if (!_needToReinitOnGridTypeChanged)
				{
					ReInit(_mcmFilesStorage.Channels);
				}
				else
				{
					_needToReinitOnGridTypeChanged = false;
				}
			};
			ChangeRenderModeIfNeeded();
			if (!string.IsNullOrEmpty(_loadFilename))
			{
				// Extension checks ignore case. An .mcm file is loaded and shown with every stored
				// channel, a signature file opens in the signature viewer, and other extensions
				// are ignored. The path is then cleared so that a later Loaded does not handle it
				// again.
				if (Path.GetExtension(_loadFilename).Equals(".mcm", StringComparison.OrdinalIgnoreCase))
				{
					_mcmFilesStorage.TryAddFile(_loadFilename);
					SetChannels(_mcmFilesStorage.Channels, isAutoGridSelectEnabled: false, reinit: true);
				}
				if (Path.GetExtension(_loadFilename).Equals("." + _digitalSignatureService.DigitalSignatureFileExtension, StringComparison.OrdinalIgnoreCase))
				{
					_digitalSignatureViewer.View(_loadFilename);
				}
				_loadFilename = null;
			}
		}

		/// <summary>
		/// Failures in render mode switching are logged and swallowed, so the window still finishes
		/// loading.
		/// </summary>
		private void ChangeRenderModeIfNeeded()
		{
			try
			{
				new RenderModeSwitcher(_videoCardsInfoProvider).ChangeRenderModeIfNeeded();
			}
			catch (Exception exception)
			{
				Logger.Exception(exception, "Error while changing render mode, 4148E335-A81F-4135-B2E2-5F73DCDD84BE");
			}
		}

		/// <summary>
		/// The window closes only after the user confirms.
		/// </summary>
		private void exitButton_SelectedByUser()
		{
			if (_userInteractiveService.GetUserConfirmation(Localization.Strings.GarvaNor.Main.McmPlayerExit, Localization.Strings.GUI.ToolPanel.Exit))
			{
				Close();
			}
		}

		/// <summary>
		/// Unsubscribes from the storage, disposes the grid controller, then ends the application.
		/// </summary>
		private void PlayerWindow_OnClosed(object sender, EventArgs e)
		{
			_mcmFilesStorage.DublicateChannelFound -= DublicateChannelFound;
			GridController.Dispose();
			_appTerminator.Terminate("");
		}

		/// <summary>
		/// Gives each tool panel logo this window as its external data, but only where the XAML
		/// left it unset.
		/// </summary>
		private void CorrectToolPanelComponentsExternalData()
		{
			ToolPanelLogo smallLogo = McmPlayerToolPanel.SmallLogo;
			ToolPanelLogo bigLogo = McmPlayerToolPanel.BigLogo;
			if (smallLogo.LogoExternalData == null)
			{
				smallLogo.LogoExternalData = this;
			}
			if (bigLogo.LogoExternalData == null)
			{
				bigLogo.LogoExternalData = this;
			}
		}

		private void OnGridConfigChanged()
		{
			ConfigChanged?.Invoke();
		}

		private void RaiseGridClicked()
		{
			GridsMouseLeftButtonDown?.Invoke();
		}

		/// <summary>
		/// The About request does nothing in this window.
		/// </summary>
		void IPanelLogoExternalData.ShowAboutWindow()
		{
		}

		private void OnVerifierButtonClicked(object sender, RoutedEventArgs e)
		{
			_digitalSignatureViewer.View();
		}
	}
}
