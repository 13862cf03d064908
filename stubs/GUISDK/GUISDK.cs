// Stand-in for the maker's GUI SDK (namespace GUISDK), which can't be had: only the members the player calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GUISDK
{
	/// <summary>
	/// A tree view over a root node; its items are the root's children.
	/// </summary>
	public class ExtendedTree : TreeView
	{
		private readonly TreeNodeViewModel _root = new TreeNodeViewModel();

		public ExtendedTree()
		{
			ItemsSource = _root.Children;
			var itemStyle = new Style(typeof(TreeViewItem));
			itemStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding("IsExpanded")));
			Resources.Add(typeof(TreeViewItem), itemStyle);
		}

		public TreeNodeViewModel GetRoot()
		{
			return _root;
		}
	}

	public class TreeNodeViewModel
	{
		public string Name { get; set; }

		public bool IsExpanded { get; set; }

		public TreeNodeCollection Children { get; } = new TreeNodeCollection();

		public void PerformActionOnNodes(Action<TreeNodeViewModel> action, bool includeSelf)
		{
			if (includeSelf)
				action(this);
			foreach (var child in Children)
				child.PerformActionOnNodes(action, true);
		}
	}

	public class TreeNodeCollection : ObservableCollection<TreeNodeViewModel>
	{
		/// <summary>
		/// The children created so far; this tree creates all of them at once.
		/// </summary>
		public IEnumerable<TreeNodeViewModel> RealizedChildren => this;
	}

	public interface ICloseableContent
	{
		/// <summary>
		/// False keeps the content open.
		/// </summary>
		bool TryClose();
	}

	public static class SdkGui
	{
		/// <summary>
		/// The SDK's themes and icons are not part of this stand-in, so there is nothing to load.
		/// </summary>
		public static void InitializeStandartResources()
		{
		}
	}
}

namespace GUISDK.Controls
{
	public class BigButtonWithImage : Button
	{
	}
}

namespace GUISDK.Helpers
{
	public static class AncestorHelper
	{
		public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
		{
			var parent = System.Windows.Media.VisualTreeHelper.GetParent(child);
			while (parent != null && !(parent is T))
				parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
			return (T)parent;
		}
	}

	public static class Log
	{
		public static void Write(Exception exception, string message)
		{
			System.Diagnostics.Trace.TraceError(message + ": " + exception);
		}
	}
}

namespace GUISDK.Themes
{
	public static class PathIconDictionary
	{
		/// <summary>
		/// An icon from the application's resources; missing art gives a blank geometry.
		/// </summary>
		public static System.Windows.Media.Geometry GetTemplateByName(string name)
		{
			return Application.Current?.TryFindResource(name) as System.Windows.Media.Geometry ?? System.Windows.Media.Geometry.Empty;
		}
	}
}
