/*
 * Builds the archive grid and its timeline from the opened files and keeps the grid's view, one
 * LocalViewsController whose cell configs are also what the McmGridsController created in the
 * constructor works with. UpdateSelectedGridType sets the view's grid type and raises
 * GridTypeChanged. ReInitGrid clears every cell config, places the channels one per cell, and
 * replaces the grid, the timeline and TimelinePanel. SetTimeZone needs ReInitGrid to have run
 * first, because the timeline is created only there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Gardalor;
using Gardalor.Archiving;
using Gardalor.Config;
using Gardalor.GUI;
using Gardalor.GUI.ArchiveEpisodes;
using Gardalor.GUI.Common.ClientConfig;
using Gardalor.GUI.Common.VideoFramesProviding;
using Gardalor.GUI.LocalViews;
using Gardalor.GUI.Security.DigitalSignature;

namespace GarvaNor
{
	/// <summary>
	/// Builds the player's archive grid and timeline from the loaded files, and keeps the grid's
	/// view: its type and the channel in each cell.
	/// </summary>
	internal class GridController : IDisposable
	{
		private readonly IMcmFilesStorage _mcmFilesStorage;
		private readonly IArchiveIntervalsProvider _archiveIntervalsProvider;
		private readonly VideoFrameExtractor _videoFrameExtractor;
		private readonly IArchiveFramesReceiverFabric _archiveFramesReceiverFabric;
		private readonly IArchiveEventsReader _archiveEventsReader;
		private readonly ICommonConfigReader _commonConfigReader;
		private readonly IMcmToolPanelExternalData _externalData;
		private readonly IDigitalSignatureService _digitalSignatureService;
		private readonly ITimeZoneSettingsProvider _timeZoneSettingsProvider;
		private readonly IClientConfigsProvider _clientConfigsProvider;
		private readonly IArchiveExportService _archiveExportService;
		private readonly IArchiveEpisodesGuiService _archiveEpisodesGuiService;
		private readonly IUserAuthenticationService _userAuthenticationService;
		/// <summary>
		/// Created here and handed to the grids controller, so both work on the same current view
		/// and cell configs.
		/// </summary>
		private readonly LocalViewsController _localViewsController = new LocalViewsController();
		private readonly McmGridsController _gridsController;
		/// <summary>
		/// Both stay null until the first ReInitGrid and are replaced on each later call.
		/// </summary>
		private ArchiveGrid _archiveGrid;
		private ArchiveTimeline _timeline;

		public GridController(IMcmFilesStorage mcmFilesStorage, IArchiveIntervalsProvider archiveIntervalsProvider, VideoFrameExtractor videoFrameExtractor, IArchiveFramesReceiverFabric archiveFramesReceiverFabric, IArchiveEventsReader archiveEventsReader, ICommonConfigReader commonConfigReader, IMcmToolPanelExternalData externalData, IDigitalSignatureService digitalSignatureService, ITimeZoneSettingsProvider timeZoneSettingsProvider, IClientConfigsProvider clientConfigsProvider, IArchiveExportService archiveExportService, IArchiveEpisodesGuiService archiveEpisodesGuiService, IUserAuthenticationService userAuthenticationService)
		{
			_mcmFilesStorage = mcmFilesStorage;
			_archiveIntervalsProvider = archiveIntervalsProvider;
			_videoFrameExtractor = videoFrameExtractor;
			_archiveFramesReceiverFabric = archiveFramesReceiverFabric;
			_archiveEventsReader = archiveEventsReader;
			_commonConfigReader = commonConfigReader;
			_externalData = externalData;
			_digitalSignatureService = digitalSignatureService;
			_timeZoneSettingsProvider = timeZoneSettingsProvider;
			_clientConfigsProvider = clientConfigsProvider;
			_archiveExportService = archiveExportService;
			_archiveEpisodesGuiService = archiveEpisodesGuiService;
			_userAuthenticationService = userAuthenticationService;
			_gridsController = new McmGridsController(_localViewsController);
		}

		public event Action GridsMouseLeftButtonDown;

		public event Action GridTypeChanged;

		/// <summary>
		/// The channels in the grid's cells, in cell order.
		/// </summary>
		public IEnumerable<Guid> DisplayedChannels => _localViewsController.CurrentLocalViewVm.CellConfigs.OrderBy(cellConfig => cellConfig.Position).Select(cellConfig => cellConfig.ChannelId).ToList();

		public BottomPanel TimelinePanel { get; private set; }

		/// <summary>
		/// Picks the smallest grid that holds the channels, or the largest when none does.
		/// </summary>
		public void UpdateSelectedGridType(int channelsCount)
		{
			// Enum.GetValues returns the values in ascending numeric order, so the pick depends on
			// that order, not on capacity sorting.
			var gridTypes = Enum.GetValues(typeof(GridTypes)).Cast<GridTypes>().ToList();
			// SkipWhile drops the types too small for the channels and First takes the next one.
			// With capacities 1, 4 and 9 in that order, 5 channels skip 1 and 4 and pick 9. If no
			// type fits, DefaultIfEmpty gives the last type instead.
			var gridType = gridTypes.SkipWhile(type => type.TypeCapacity() < channelsCount).DefaultIfEmpty(gridTypes.Last()).First();
			var localView = _localViewsController.CurrentLocalViewVm;
			// The event is raised only on a real change, so listeners don't rebuild for the same
			// type.
			if (localView.GridType == gridType)
				return;
			localView.GridType = gridType;
			GridTypeChanged?.Invoke();
		}

		/// <summary>
		/// Places the channels in the cells, in order, and builds a new grid and timeline for them.
		/// Channels past the grid's capacity are left out.
		/// </summary>
		public FrameworkElement ReInitGrid(IEnumerable<Guid> availableChannels)
		{
			var channels = availableChannels.ToList();
			var commonConfig = _commonConfigReader.GetCommonConfig();
			FishEyeUtils.AddFishEyeChannels(commonConfig, channels, _mcmFilesStorage.Files);
			var rootSecObject = commonConfig.ChannelsConfig.RootSecObject;
			// Iterates a copy, so removing configs doesn't change the list being enumerated.
			foreach (var cellConfig in _localViewsController.CurrentLocalViewVm.CellConfigs.ToList())
				_gridsController.TryRemoveCellConfig(cellConfig.Position);
			var viewers = new Dictionary<int, PluginArchiveViewerInitParam>();
			for (var placeIndex = 0; placeIndex < channels.Count; placeIndex++)
			{
				// A null config means the place could not be filled, so placement stops there.
				// With 4 places and 6 channels, channels 4 and 5 get no cell and no viewer.
				if (_gridsController.TryModifyCellConfig(placeIndex, GridCellMode.Archive, channels[placeIndex]) == null)
					break;
				var viewer = new McmArchiveViewerInitParams(rootSecObject);
				viewer.SetChannelId(channels[placeIndex]);
				// The dictionary is keyed by place index, the same index used for the cell config.
				viewers.Add(placeIndex, viewer);
			}
			// Runs while _archiveGrid still refers to the old grid, so its mouse handler is taken
			// off before the field is overwritten.
			DisposeGrid();
			_archiveGrid = new ArchiveGrid(_gridsController.CurrentGridType, viewers)
			{
				MenuInitParams = new GridMenuActionsInitParams(rootSecObject.GetAllChannels()),
				VideoFrameExtractor = _videoFrameExtractor,
				FramesReceiverFabric = _archiveFramesReceiverFabric,
				EventsReader = _archiveEventsReader,
				SignatureProvider = new McmSignatureProvider(_mcmFilesStorage),
				WatermarkProvider = new McmArchiveWatermarkProvider(_mcmFilesStorage),
				DigitalSignatureService = _digitalSignatureService,
				TimeZoneSettingsProvider = _timeZoneSettingsProvider,
				ClientConfigsProvider = _clientConfigsProvider,
				ArchiveExportService = _archiveExportService,
				ArchiveEpisodesGuiService = _archiveEpisodesGuiService
			};
			// The menu creator needs the finished grid, so it can only be set after construction.
			_archiveGrid.ContextMenuCreator = new McmGridContextMenuCreator(_archiveGrid, _localViewsController, _gridsController, _externalData, _userAuthenticationService);
			_archiveGrid.PreviewMouseLeftButtonDown += OnGridMouseLeftButtonDown;
			// The timeline reads fragments with the same decoding service the grid's frames
			// receiver uses, over the files open now.
			_timeline = new ArchiveTimeline(new McmFragmentsReceiver(_archiveFramesReceiverFabric.FramesDecodingService, _mcmFilesStorage.Files), _timeZoneSettingsProvider, _archiveIntervalsProvider);
			// A new panel on each call, so callers must take TimelinePanel again after every
			// ReInitGrid.
			TimelinePanel = new BottomPanel();
			TimelinePanel.Timeline.Content = _timeline;
			return _archiveGrid;
		}

		public void SetTimeZone(TimeZoneInfo timeZone)
		{
			_timeline.TimeZone = timeZone;
		}

		public void NotifyLocationChanged(object sender, EventArgs e)
		{
			// Null-conditional because the window can move before any grid exists.
			_archiveGrid?.NotifyLocationChanged();
		}

		public void Dispose()
		{
			DisposeGrid();
			// The grid's handler is removed first, then the grids controller is disposed.
			_gridsController.Dispose();
		}

		private void DisposeGrid()
		{
			if (_archiveGrid != null)
				_archiveGrid.PreviewMouseLeftButtonDown -= OnGridMouseLeftButtonDown;
		}

		private void OnGridMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			GridsMouseLeftButtonDown?.Invoke();
		}
	}
}
