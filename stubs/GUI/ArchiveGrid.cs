// Stand-in for the maker's GUI SDK (the archive grid renderer, its timeline and cell menu), which can't be had:
// no video is shown; a cell shows its channel's name and the menu the creator gives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Gardalor.Archiving;
using Gardalor.Config;
using Gardalor.GUI.ArchiveEpisodes;
using Gardalor.GUI.ArchiveMarks;
using Gardalor.GUI.Archiving;
using Gardalor.GUI.Common.ClientConfig;
using Gardalor.GUI.Common.VideoFramesProviding;
using Gardalor.GUI.PlaceFinder;
using Gardalor.GUI.Roles;
using Gardalor.GUI.Security.DigitalSignature;
using Gardalor.RealTimeFrameProviding;

namespace Gardalor.GUI
{
	public interface IArchiveGrid
	{
		/// <summary>
		/// Shows the cell's new channel; a null config empties the cell.
		/// </summary>
		void UpdateCell(int placeIndex, GridCellConfig cellConfig);
	}

	/// <summary>
	/// What a cell's menu is built with: the channels a cell can switch to.
	/// </summary>
	public class GridMenuActionsInitParams
	{
		public GridMenuActionsInitParams(IEnumerable<IChannelDescription> channels)
		{
			Channels = channels.ToList();
		}

		public List<IChannelDescription> Channels { get; }
	}

	/// <summary>
	/// The grid of archive viewers, one place per cell of the grid type.
	/// </summary>
	public class ArchiveGrid : UniformGrid, IArchiveGrid
	{
		private readonly IDictionary<int, PluginArchiveViewerInitParam> _viewers;
		private ContextMenu _openMenu;

		public ArchiveGrid(GridTypes gridType, IDictionary<int, PluginArchiveViewerInitParam> viewers)
		{
			_viewers = viewers;
			var capacity = gridType.TypeCapacity();
			Columns = (int)Math.Ceiling(Math.Sqrt(capacity));
			for (var placeIndex = 0; placeIndex < capacity; placeIndex++)
			{
				var cell = new GridCell(this, placeIndex);
				Children.Add(cell);
				cell.Show(viewers.TryGetValue(placeIndex, out var viewer) ? viewer : null);
			}
		}

		public ArchiveGridContextMenuCreator ContextMenuCreator { get; set; }

		public GridMenuActionsInitParams MenuInitParams { get; set; }

		public VideoFrameExtractor VideoFrameExtractor { get; set; }

		public IArchiveFramesReceiverFabric FramesReceiverFabric { get; set; }

		public IArchiveEventsReader EventsReader { get; set; }

		public IArchiveDigitalSignatureProvider SignatureProvider { get; set; }

		public IArchiveWatermarkProvider WatermarkProvider { get; set; }

		public IDigitalSignatureService DigitalSignatureService { get; set; }

		public ITimeZoneSettingsProvider TimeZoneSettingsProvider { get; set; }

		public IClientConfigsProvider ClientConfigsProvider { get; set; }

		public IArchiveExportService ArchiveExportService { get; set; }

		public IArchiveEpisodesGuiService ArchiveEpisodesGuiService { get; set; }

		public void UpdateCell(int placeIndex, GridCellConfig cellConfig)
		{
			_viewers.TryGetValue(placeIndex, out var viewer);
			if (cellConfig != null)
				viewer?.SetChannelId(cellConfig.ChannelId);
			((GridCell)Children[placeIndex]).Show(cellConfig == null ? null : viewer);
		}

		/// <summary>
		/// An open menu does not follow its window, so it closes when the window moves.
		/// </summary>
		public void NotifyLocationChanged()
		{
			if (_openMenu != null)
				_openMenu.IsOpen = false;
		}

		private class GridCell : Border, IPlaceFinder
		{
			private readonly ArchiveGrid _grid;
			private PluginArchiveViewerInitParam _viewer;

			public GridCell(ArchiveGrid grid, int placeIndex)
			{
				_grid = grid;
				PlaceIndex = placeIndex;
				Background = Brushes.Black;
				BorderBrush = Brushes.Gray;
				BorderThickness = new Thickness(1);
			}

			public int PlaceIndex { get; }

			public void Show(PluginArchiveViewerInitParam viewer)
			{
				_viewer = viewer;
				Child = viewer == null ? null : new TextBlock
				{
					Text = viewer.ChDef?.Name ?? viewer.ChannelId.ToString(),
					Foreground = Brushes.White,
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center
				};
			}

			protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
			{
				var creator = _grid.ContextMenuCreator;
				if (creator == null)
					return;
				var actions = _viewer == null
					? creator.GetGridCellStubMenuActions(this)
					: creator.GetVideoViewerMenuActions(_grid.MenuInitParams, GridCellMode.Archive, _viewer.ChannelId, _viewer.ChDef, false, this);
				_grid._openMenu = new ContextMenu
				{
					PlacementTarget = this,
					ItemsSource = actions.OrderBy(action => action.Group).ThenBy(action => action.Order)
						.Select(action => new MenuItem { Header = action.Header, Command = action.Command, CommandParameter = action }).ToList(),
					IsOpen = true
				};
				e.Handled = true;
			}
		}
	}

	/// <summary>
	/// The archive timeline: it keeps its providers and the time zone, and shows the zone's name.
	/// </summary>
	public class ArchiveTimeline : ContentControl
	{
		private TimeZoneInfo _timeZone;

		public ArchiveTimeline(IOriginalFragmentsReceiver fragmentsReceiver, ITimeZoneSettingsProvider timeZoneSettingsProvider, IArchiveIntervalsProvider intervalsProvider)
		{
			FragmentsReceiver = fragmentsReceiver;
			TimeZoneSettingsProvider = timeZoneSettingsProvider;
			IntervalsProvider = intervalsProvider;
			TimeZone = TimeZoneInfo.Local;
		}

		public IOriginalFragmentsReceiver FragmentsReceiver { get; }

		public ITimeZoneSettingsProvider TimeZoneSettingsProvider { get; }

		public IArchiveIntervalsProvider IntervalsProvider { get; }

		public TimeZoneInfo TimeZone
		{
			get { return _timeZone; }
			set
			{
				_timeZone = value;
				Content = value.DisplayName;
			}
		}
	}

	/// <summary>
	/// Builds a cell's menu: hide the channel, switch the cell to another channel, and full screen
	/// unless it is forbidden. Entries for live view, export, episodes and signatures are not part
	/// of this stand-in, so their services are not used.
	/// </summary>
	public class ArchiveGridContextMenuCreator
	{
		private readonly IArchiveGrid _archiveGrid;
		private readonly IGridConfigsProvider _gridConfigsProvider;
		private readonly IGridsController _gridsController;

		public ArchiveGridContextMenuCreator(IArchiveGrid archiveGrid, IGridConfigsProvider gridConfigsProvider, IGridsController gridsController, IRtChannelsProvider rtChannelsProvider, IUserAuthenticationService userAuthenticationService, IArchiveExportService archiveExportService, IArchiveEpisodesGuiService archiveEpisodesGuiService, IDigitalSignatureService digitalSignatureService)
		{
			_archiveGrid = archiveGrid;
			_gridConfigsProvider = gridConfigsProvider;
			_gridsController = gridsController;
		}

		protected virtual bool IsFullscreenModeForbidden => false;

		public virtual List<MenuAction> GetVideoViewerMenuActions(GridMenuActionsInitParams initParams, GridCellMode mode, Guid channelId, IChannelDescription secChannel, bool isDeviceArchive, IPlaceFinder placeFinder)
		{
			var behavior = new GridMenuActionBehavior(placeFinder);
			var menuActions = new List<MenuAction>
			{
				new MenuAction(0, 0, behavior) { Header = Localization.Strings.GUI.MainWindow.HideChannel, Command = new RelayCommand(ActiveChannelHide) }
			};
			var order = 0;
			foreach (var channel in initParams.Channels.Where(channel => channel.Id != channelId))
			{
				menuActions.Add(new MenuAction(1, order++, behavior)
				{
					Header = string.Format(Localization.Strings.GUI.MainWindow.SwitchChannel, channel.Name),
					Command = new RelayCommand(ActiveChannelSwitchChannel),
					Tag = channel.Id
				});
			}
			if (!IsFullscreenModeForbidden)
			{
				menuActions.Add(new MenuAction(2, 0, behavior)
				{
					Header = Localization.Strings.GUI.MainWindow.FullScreen,
					Command = new RelayCommand(unused => _gridsController.TurnOnFullScreenMode(placeFinder.PlaceIndex))
				});
			}
			return menuActions;
		}

		/// <summary>
		/// An empty cell has no entries of its own.
		/// </summary>
		public virtual List<MenuAction> GetGridCellStubMenuActions(IPlaceFinder placeFinder)
		{
			return new List<MenuAction>();
		}

		protected virtual void ActiveChannelHide(object menuAction)
		{
			var placeIndex = ((MenuAction)menuAction).Behavior.PlaceFinder.PlaceIndex;
			if (_gridsController.TryRemoveCellConfig(placeIndex))
				_archiveGrid.UpdateCell(placeIndex, null);
		}

		/// <summary>
		/// The cell keeps its mode and shows the channel the entry names.
		/// </summary>
		protected virtual void ActiveChannelSwitchChannel(object menuAction)
		{
			var action = (MenuAction)menuAction;
			var placeIndex = action.Behavior.PlaceFinder.PlaceIndex;
			var mode = _gridConfigsProvider.GetCellConfig(placeIndex)?.Mode ?? GridCellMode.Archive;
			var cellConfig = _gridsController.TryModifyCellConfig(placeIndex, mode, (Guid)action.Tag);
			if (cellConfig != null)
				_archiveGrid.UpdateCell(placeIndex, cellConfig);
		}
	}
}

namespace Gardalor.GUI.ArchiveMarks
{
	/// <summary>
	/// A menu entry; the menu is ordered by group, then by order within the group.
	/// </summary>
	public class MenuAction
	{
		public MenuAction(int group, int order, GridMenuActionBehavior behavior)
		{
			Group = group;
			Order = order;
			Behavior = behavior;
		}

		public int Group { get; }

		public int Order { get; }

		public GridMenuActionBehavior Behavior { get; }

		public string Header { get; set; }

		public ICommand Command { get; set; }

		public object Tag { get; set; }
	}
}

namespace Gardalor.GUI.Roles
{
	/// <summary>
	/// Where a menu entry acts: the cell its place finder names.
	/// </summary>
	public class GridMenuActionBehavior
	{
		public GridMenuActionBehavior(IPlaceFinder placeFinder)
		{
			PlaceFinder = placeFinder;
		}

		public IPlaceFinder PlaceFinder { get; }
	}
}

namespace Gardalor.GUI.PlaceFinder
{
	public interface IPlaceFinder
	{
		int PlaceIndex { get; }
	}
}

namespace Gardalor.GUI.Archiving
{
	public interface IOriginalFragmentsReceiver
	{
		List<VideoFragment> GetOriginalFragments(Guid srcId, DateTime fromTime, DateTime toTime, int maxObjectsNum, AuthInfo authInfo);
	}
}
