/*
 * Implements the grid controller on top of LocalViewsController with little behaviour. Only the
 * grid type and the cell modify and remove operations reach the current local view. Full-screen,
 * selection, alarm and viewer queries return fixed neutral values, and the matching actions do
 * nothing.
 */
using System;
using System.Collections.Generic;
using Gardalor;
using Gardalor.Config;
using Gardalor.CoreCubesApi;
using Gardalor.GUI;
using Gardalor.GUI.LocalViews;
using Gardalor.GUI.Security;
using Gardalor.RealTimeFrameProviding;

namespace GarvaNor
{
	internal class McmGridsController : IGridsController
	{
		private readonly LocalViewsController _localViewsController;

		public McmGridsController(LocalViewsController localViewsController)
		{
			_localViewsController = localViewsController;
		}

		public void Dispose()
		{
			//ignore
		}

		/// <summary>
		/// CurrentLocalViewVm is read on every call, so the value follows switches between local
		/// views.
		/// </summary>
		public GridTypes CurrentGridType
		{
			get { return _localViewsController.CurrentLocalViewVm.GridType; }
		}

		/// <summary>
		/// The setter discards the value, so the getter always reports false.
		/// </summary>
		public bool DraggingViewersDisabled
		{
			get { return false; }
			set
			{
			}
		}

		public bool IsGridInFullScreenMode
		{
			get { return false; }
		}

		/// <summary>
		/// A value of -1 stands for no place; the same holds for SelectedPlaceIndex.
		/// </summary>
		public int FullScreenPlaceIndex
		{
			get { return -1; }
		}

		public int SelectedPlaceIndex
		{
			get { return -1; }
		}

		public void TurnOnFullScreenMode(int placeIndex)
		{
			//ignore
		}

		public void TurnOffFullScreenMode()
		{
			//ignore
		}

		/// <summary>
		/// Only the upper bound is checked against capacity. With a capacity of 4, index 4 returns
		/// null, while index 3 is modified or created and then given the requested mode.
		/// </summary>
		public GridCellConfig TryModifyCellConfig(int placeIndex, Gardalor.GUI.GridCellMode mode, Guid channelId)
		{
			var localViewVm = _localViewsController.CurrentLocalViewVm;
			var gridCapacity = localViewVm.GridType.TypeCapacity();
			if (placeIndex >= gridCapacity)
				return null;
			var newConfig = localViewVm.ModifyOrCreateCellConfig(placeIndex, channelId);
			newConfig.Mode = mode;

			return newConfig;
		}

		/// <summary>
		/// This uses the same capacity bound as TryModifyCellConfig. The result is whatever the
		/// local view reports for the removal.
		/// </summary>
		public bool TryRemoveCellConfig(int placeIndex)
		{
			var localViewVm = _localViewsController.CurrentLocalViewVm;
			var gridCapacity = localViewVm.GridType.TypeCapacity();
			if (placeIndex >= gridCapacity)
				return false;
			return localViewVm.RemoveCellConfigByPosition(placeIndex);
		}

		public void SetMonitoringAlarmCell(int placeIndex)
		{
		}

		/// <summary>
		/// The out value must be assigned, so it is set to 0; returning false tells callers that no
		/// alarm cell was placed.
		/// </summary>
		public bool TryPlaceMonitoringAlarmCell(CoreEvent newEvent, AlarmInfo alarmInfo, out int alarmPlacedIndex)
		{
			alarmPlacedIndex = 0;
			return false;
		}

		public List<GridViewerInfo> GetAllGridViewers()
		{
			return new List<GridViewerInfo>();
		}

		public GridViewerInfo GetGridViewerOrDefault(int placeIndex)
		{
			return null;
		}
	}
}
