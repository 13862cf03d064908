// Stand-in for the maker's GUI SDK (local views and the checkable channel tree), which can't be had: only the members the player calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Gardalor.Config;
using Gardalor.GUI.Security.SecObject;
using GUISDK;

namespace Gardalor.GUI.LocalViews
{
	/// <summary>
	/// The grid's current view; it also serves the view's cell configs.
	/// </summary>
	public class LocalViewsController : IGridConfigsProvider
	{
		public LocalViewVm CurrentLocalViewVm { get; } = new LocalViewVm();

		public GridCellConfig GetCellConfig(int placeIndex)
		{
			return CurrentLocalViewVm.CellConfigs.FirstOrDefault(cellConfig => cellConfig.Position == placeIndex);
		}
	}

	/// <summary>
	/// A view: the grid type and the channel placed at each position.
	/// </summary>
	public class LocalViewVm
	{
		public GridTypes GridType { get; set; }

		public List<GridCellConfig> CellConfigs { get; } = new List<GridCellConfig>();

		public GridCellConfig ModifyOrCreateCellConfig(int position, Guid channelId)
		{
			var cellConfig = CellConfigs.FirstOrDefault(config => config.Position == position);
			if (cellConfig == null)
			{
				cellConfig = new GridCellConfig { Position = position };
				CellConfigs.Add(cellConfig);
			}
			cellConfig.ChannelId = channelId;
			return cellConfig;
		}

		public bool RemoveCellConfigByPosition(int position)
		{
			return CellConfigs.RemoveAll(config => config.Position == position) > 0;
		}
	}
}

namespace Gardalor.GUI.Security
{
	/// <summary>
	/// Fills a tree with a Work node per object under the root and a checkable node per channel of
	/// it. Dispose empties the tree; the builder can build again after it.
	/// </summary>
	public class CheckableChannelTreeBuilderWithButton : IDisposable
	{
		private const string NodeTemplate =
			"<HierarchicalDataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' ItemsSource='{Binding Children}'>" +
			"<StackPanel Orientation='Horizontal'><CheckBox Name='Check' IsChecked='{Binding IsChecked}' /><TextBlock Text='{Binding Name}' Margin='4,0' />" +
			"<Button Name='Action' Content='{Binding AdditionalContent}' Command='{Binding Command}' CommandParameter='{Binding}' /></StackPanel>" +
			"<HierarchicalDataTemplate.Triggers>" +
			"<DataTrigger Binding='{Binding TreeItemType}' Value='Work'><Setter TargetName='Check' Property='Visibility' Value='Collapsed' /></DataTrigger>" +
			"<DataTrigger Binding='{Binding TreeItemType}' Value='Channel'><Setter TargetName='Action' Property='Visibility' Value='Collapsed' /></DataTrigger>" +
			"</HierarchicalDataTemplate.Triggers></HierarchicalDataTemplate>";

		private readonly List<CheckableWithButtonTreeViewModel> _nodes = new List<CheckableWithButtonTreeViewModel>();
		private readonly List<CheckableWithButtonTreeViewModel> _channelNodes = new List<CheckableWithButtonTreeViewModel>();
		private ExtendedTree _tree;

		/// <summary>
		/// Only channels in the list get a node; an object with none of them gets a node only when
		/// empty objects are shown.
		/// </summary>
		public void BuildChannelsTree(ExtendedTree tree, ISecObjectDescription rootSecObject, List<Guid> channels, bool showEmptyObjects)
		{
			_tree = tree;
			tree.ItemTemplate = (DataTemplate)XamlReader.Parse(NodeTemplate);
			foreach (var secObject in rootSecObject.ChildObject)
			{
				var workNode = new CheckableWithButtonTreeViewModel(TreeItemType.Work, secObject.Name, null);
				foreach (var channel in secObject.Channels.Where(channel => channels.Contains(channel.Id)))
				{
					var channelNode = new CheckableWithButtonTreeViewModel(TreeItemType.Channel, channel.Name, channel);
					workNode.Children.Add(channelNode);
					_channelNodes.Add(channelNode);
				}
				if (!showEmptyObjects && workNode.Children.Count == 0)
					continue;
				_nodes.Add(workNode);
				tree.GetRoot().Children.Add(workNode);
			}
		}

		public void SetCheckedChannelsByGuid(List<Guid> channels)
		{
			_channelNodes.ForEach(node => node.IsChecked = channels.Contains(node.Description.Id));
		}

		public List<Guid> GetCheckedChannelsGuids()
		{
			return _channelNodes.Where(node => node.IsChecked).Select(node => node.Description.Id).ToList();
		}

		public void ExpandAllTree(bool isExpanded)
		{
			_nodes.ForEach(node => node.IsExpanded = isExpanded);
		}

		public void Dispose()
		{
			_nodes.Clear();
			_channelNodes.Clear();
			_tree?.GetRoot().Children.Clear();
		}
	}
}

namespace Gardalor.GUI.Security.SecObject
{
	public enum TreeItemType
	{
		Work,
		Channel
	}

	/// <summary>
	/// A tree node with a check box and a button; the button's command gets the node.
	/// </summary>
	public class CheckableWithButtonTreeViewModel : TreeNodeViewModel
	{
		public CheckableWithButtonTreeViewModel(TreeItemType treeItemType, string name, IChannelDescription description)
		{
			TreeItemType = treeItemType;
			Name = name;
			Description = description;
		}

		public TreeItemType TreeItemType { get; }

		/// <summary>
		/// The channel of a Channel node; null for a Work node.
		/// </summary>
		public IChannelDescription Description { get; }

		public bool IsChecked { get; set; }

		public object AdditionalContent { get; set; }

		public ICommand Command { get; private set; }

		public void SetCommandAction(Action<object> action)
		{
			Command = new RelayCommand(action);
		}
	}
}
