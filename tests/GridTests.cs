using System;
using System.Linq;
using Gardalor.Config;
using Gardalor.GUI;
using Gardalor.GUI.LocalViews;
using GarvaNor;
using Xunit;

public class GridTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts with its own local views.
	/// </summary>
	private readonly LocalViewsController _localViews = new LocalViewsController();

	[Fact]
	public void PlacePastTheGridsCapacityIsRefused()
	{
		_localViews.CurrentLocalViewVm.GridType = GridTypes.Grid2x2;
		var controller = new McmGridsController(_localViews);
		// A 2x2 grid holds positions 0 to 3; 4 is the first one refused.
		Assert.Null(controller.TryModifyCellConfig(4, GridCellMode.Archive, Guid.NewGuid()));
		Assert.False(controller.TryRemoveCellConfig(4));
		Assert.NotNull(controller.TryModifyCellConfig(3, GridCellMode.Archive, Guid.NewGuid()));
	}

	[Fact]
	public void ModifiedCellTakesModeAndChannelAndIsRemovedOnce()
	{
		var controller = new McmGridsController(_localViews);
		var channel = Guid.NewGuid();
		controller.TryModifyCellConfig(0, GridCellMode.Live, Guid.NewGuid());
		var cell = controller.TryModifyCellConfig(0, GridCellMode.Archive, channel);
		Assert.Equal(GridCellMode.Archive, cell.Mode);
		Assert.Equal(channel, Assert.Single(_localViews.CurrentLocalViewVm.CellConfigs).ChannelId);
		Assert.True(controller.TryRemoveCellConfig(0));
		Assert.False(controller.TryRemoveCellConfig(0));
		Assert.Empty(_localViews.CurrentLocalViewVm.CellConfigs);
	}

	[Fact]
	public void GridTypeIsTheSmallestThatHoldsTheChannelsAndChangesAreRaised()
	{
		// The nulls are unused here: grid type and DisplayedChannels touch only the local views.
		var gridController = new GridController(McmFiles.Storage(), null, null, null, null, null, null, null, null, null, null, null, null);
		var raised = 0;
		gridController.GridTypeChanged += () => raised++;
		// The view starts as a 1x1 grid, so one channel changes nothing.
		gridController.UpdateSelectedGridType(1);
		Assert.Equal(0, raised);
		gridController.UpdateSelectedGridType(2);
		// 2 and 4 channels both need the 2x2 grid: one change.
		gridController.UpdateSelectedGridType(4);
		Assert.Equal(1, raised);
		gridController.UpdateSelectedGridType(5);
		Assert.Equal(2, raised);
		gridController.UpdateSelectedGridType(100);
		// 100 channels exceed every capacity and take the 25-cell grid; 25 fit it exactly, so no
		// change.
		gridController.UpdateSelectedGridType(25);
		Assert.Equal(3, raised);
		Assert.Empty(gridController.DisplayedChannels);
	}
}
