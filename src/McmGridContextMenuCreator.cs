/*
 * Extends the archive grid context menu so that video viewer cells and empty cell stubs also get
 * an add-MCM-file item. After a channel is hidden or switched, it pushes the displayed channel set
 * back to the window. Every action goes through IMcmToolPanelExternalData, which the player window
 * implements. Fullscreen mode is always refused.
 */
using System;
using System.Collections.Generic;
using Gardalor;
using Gardalor.GUI;
using Gardalor.GUI.ArchiveMarks;
using Gardalor.GUI.PlaceFinder;
using Gardalor.GUI.Roles;
using Localization.Strings;

namespace GarvaNor
{
	internal class McmGridContextMenuCreator : ArchiveGridContextMenuCreator
	{
		private readonly IMcmToolPanelExternalData _externalData;

		protected override bool IsFullscreenModeForbidden => true;

		/// <summary>
		/// Several base dependencies are passed as null; only the archive grid, grid configs, grids
		/// controller and authentication service are supplied.
		/// </summary>
		public McmGridContextMenuCreator(IArchiveGrid archiveGrid, IGridConfigsProvider gridConfigsProvider, IGridsController gridsController, IMcmToolPanelExternalData externalData, IUserAuthenticationService userAuthenticationService)
			: base(archiveGrid, gridConfigsProvider, gridsController, null, userAuthenticationService, null, null, null)
		{
			_externalData = externalData;
		}

		public override List<MenuAction> GetVideoViewerMenuActions(GridMenuActionsInitParams initParams, GridCellMode mode, Guid channelId, IChannelDescription secChannel, bool isDeviceArchive, IPlaceFinder placeFinder)
		{
			List<MenuAction> menuActions = base.GetVideoViewerMenuActions(initParams, mode, channelId, secChannel, isDeviceArchive, placeFinder);
			return AddMcmFileMenuActions(placeFinder, menuActions);
		}

		public override List<MenuAction> GetGridCellStubMenuActions(IPlaceFinder placeFinder)
		{
			List<MenuAction> menuActions = base.GetGridCellStubMenuActions(placeFinder);
			return AddMcmFileMenuActions(placeFinder, menuActions);
		}

		protected override void ActiveChannelHide(object menuAction)
		{
			base.ActiveChannelHide(menuAction);
			// After the base hides the channel, the channels still displayed go back to the window
			// without rebuilding the grid or choosing a grid type, so ConfigChanged listeners see
			// the new set.
			_externalData.SetChannels(_externalData.GetDisplayedChannels(), isAutoGridSelectEnabled: false, reinit: false);
		}

		protected override void ActiveChannelSwitchChannel(object menuAction)
		{
			base.ActiveChannelSwitchChannel(menuAction);
			_externalData.SetChannels(_externalData.GetDisplayedChannels(), isAutoGridSelectEnabled: false, reinit: false);
		}

		private List<MenuAction> AddMcmFileMenuActions(IPlaceFinder placeFinder, List<MenuAction> menuActions)
		{
			GridMenuActionBehavior behavior = new GridMenuActionBehavior(placeFinder);
			// The item reuses the cell's place finder for its behaviour and is appended after
			// whatever the base produced; the list is changed in place and then returned.
			MenuAction item = new MenuAction(2147483646, -10, behavior)
			{
				Header = Localization.Strings.GarvaNor.Main.AddMcmFile,
				Command = new RelayCommand(AddMcmAction)
			};
			menuActions.Add(item);
			return menuActions;
		}

		private void AddMcmAction(object unused)
		{
			_externalData.AddMcmFile();
		}
	}
}
