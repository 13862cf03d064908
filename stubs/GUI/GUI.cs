// Stand-in for the maker's GUI SDK (namespace Gardalor.GUI: tool panel, archive viewer parameters, grid cells), which can't be had: only the members the player calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Gardalor.Config;
using GUISDK;
using GUISDK.SidePanel;

namespace Gardalor.GUI
{
	/// <summary>
	/// The host's side panel: the logo and the buttons in a column, the selected button's content beside them.
	/// </summary>
	public class ToolPanel : DockPanel
	{
		private readonly StackPanel _buttonsPanel = new StackPanel();
		private readonly ContentControl _content = new ContentControl();
		private readonly List<ISidePanelButton> _buttons = new List<ISidePanelButton>();

		public ToolPanel()
		{
			SmallLogo = new ToolPanelLogo { Visibility = Visibility.Collapsed };
			BigLogo = new ToolPanelLogo();
			_buttonsPanel.Children.Add(SmallLogo);
			_buttonsPanel.Children.Add(BigLogo);
			SetDock(_buttonsPanel, Dock.Left);
			Children.Add(_buttonsPanel);
			Children.Add(_content);
			SizeChanged += (sender, e) => _buttons.ForEach(button => button.OnResizedSidePanel(e));
		}

		public ToolPanelLogo SmallLogo { get; }

		public ToolPanelLogo BigLogo { get; }

		public void Initialize(ISidePanelButton[] buttons, bool isMinimized)
		{
			SmallLogo.Visibility = isMinimized ? Visibility.Visible : Visibility.Collapsed;
			BigLogo.Visibility = isMinimized ? Visibility.Collapsed : Visibility.Visible;
			foreach (var button in buttons)
			{
				button.UpdateSize(isMinimized);
				button.SelectedByUser += () => Select(button);
				_buttons.Add(button);
				_buttonsPanel.Children.Add((UIElement)button);
			}
		}

		/// <summary>
		/// Shows the button's content; a selected button that can unselect hides it again.
		/// Open content that refuses to close keeps its place.
		/// </summary>
		private void Select(ISidePanelButton button)
		{
			if (_content.Content is ICloseableContent openContent && !openContent.TryClose())
				return;
			var unselect = button.IsSelected && button.CanUnselect;
			_buttons.ForEach(other => other.IsSelected = false);
			button.IsSelected = !unselect;
			_content.Content = unselect ? null : button.GetContent();
		}
	}

	/// <summary>
	/// The product logo; a click asks its external data to show the about window.
	/// </summary>
	public class ToolPanelLogo : Button
	{
		public IPanelLogoExternalData LogoExternalData { get; set; }

		protected override void OnClick()
		{
			base.OnClick();
			LogoExternalData?.ShowAboutWindow();
		}
	}

	public interface IArchiveExportable
	{
	}

	public interface IArchiveExportService
	{
	}

	/// <summary>
	/// Export is not part of this stand-in: the player offers no export.
	/// </summary>
	public class ArchiveExportService : IArchiveExportService
	{
	}

	/// <summary>
	/// What an archive viewer in a grid cell is started with.
	/// </summary>
	public abstract class PluginArchiveViewerInitParam
	{
		public Guid ChannelId { get; private set; }

		/// <summary>
		/// The shown channel's settings, found by the derived class.
		/// </summary>
		public SecChannel ChDef { get; protected set; }

		public virtual void SetChannelId(Guid channelId)
		{
			ChannelId = channelId;
		}

		public abstract bool CanUseDeviceArchive { get; }

		public abstract List<double> PlaybackSpeedsList { get; }

		public abstract Guid DevTypeId { get; }

		public abstract string UserName { get; }

		public abstract bool IsArchiveDisabled { get; }

		public abstract IArchiveExportable ArchiveExportable { get; }
	}

	public enum GridCellMode
	{
		Live,
		Archive
	}

	public class GridCellConfig
	{
		public int Position { get; set; }

		public Guid ChannelId { get; set; }

		public GridCellMode Mode { get; set; }
	}

	public class GridViewerInfo
	{
	}

	public class AlarmInfo
	{
	}

	public interface IArchiveWatermarkProvider
	{
		bool TryGetWatermarkForChannel(Guid channelId, out ImageSource watermarkImage);
	}

	public interface IGridsController
	{
		GridCellConfig TryModifyCellConfig(int placeIndex, GridCellMode mode, Guid channelId);

		bool TryRemoveCellConfig(int placeIndex);

		void TurnOnFullScreenMode(int placeIndex);
	}

	public interface IGridConfigsProvider
	{
		/// <summary>
		/// Null when no channel is placed there.
		/// </summary>
		GridCellConfig GetCellConfig(int placeIndex);
	}

	public class RelayCommand : ICommand
	{
		private readonly Action<object> _execute;

		public RelayCommand(Action<object> execute)
		{
			_execute = execute;
		}

		public event EventHandler CanExecuteChanged
		{
			add { }
			remove { }
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			_execute(parameter);
		}
	}
}
