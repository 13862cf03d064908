/*
 * Shows a checkable tree of all channels, lets the user pick which ones are displayed, and lets
 * them add or delete MCM files. The constructor subscribes to the external data's ConfigChanged
 * event and builds the tree once; every rebuild goes through UpdateChannelsTree, which reloads
 * channels from the external data and attaches a delete action to file nodes. The set-channels
 * command copies the tree's checks into _selectedChannels and pushes them to the external data.
 * The delete button goes through CommandAction and RemoveMcmFile, which prune _selectedChannels
 * before pushing it. _selectedChannels is the working list these methods share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Gardalor;
using Gardalor.Config;
using Gardalor.GUI;
using Gardalor.GUI.Security;
using Gardalor.GUI.Security.SecObject;
using GUISDK;
using Localization;

namespace GarvaNor
{
	/// <summary>
	/// Логика взаимодействия для ChannelsSelector.xaml
	/// </summary>
	public partial class ChannelsSelector : UserControl, ICloseableContent, IDisposable, INotifyPropertyChanged
	{
		#region Commands

		private ICommand _addMcmFile;
		private ICommand _setChannels;

		#endregion
		
		public event Action Closed;
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public ICommand AddMcmFileCommand
		{
			get { return _addMcmFile; }
			set
			{
				// Assigning the same command again raises no notification, so bindings are not
				// refreshed needlessly.
				if (_addMcmFile != value)
				{
					_addMcmFile = value;
					OnPropertyChanged("AddMcmFileCommand");
				}
			}
		}

		public ICommand SetChannelsCommand
		{
			get { return _setChannels; }
			set
			{
				if (_setChannels != value)
				{
					_setChannels = value;
					OnPropertyChanged("SetChannelsCommand");
				}
			}
		}

		private readonly CheckableChannelTreeBuilderWithButton _channelsBuilder;
		private ISecObjectDescription _secObjectDescription;
		private IMcmToolPanelExternalData _externalData;
		private readonly IMcmFilesStorage _mcmFilesStorage;
		private List<Guid> _selectedChannels = new List<Guid>();

		/// <summary>
		/// Commands are assigned after InitializeComponent, and the change notification lets
		/// bindings pick them up. The subscription is made before the first build, so later
		/// configuration changes rebuild the tree.
		/// </summary>
		internal ChannelsSelector(IMcmToolPanelExternalData externalData, IMcmFilesStorage mcmFilesStorage)
		{
			if (mcmFilesStorage == null)
				throw new ArgumentNullException("mcmFilesStorage");
			InitializeComponent();
			_externalData = externalData;
			_mcmFilesStorage = mcmFilesStorage;
			_channelsBuilder = new CheckableChannelTreeBuilderWithButton();
			
			SetChannelsCommand = new RelayCommand(SetChannels);
			AddMcmFileCommand = new RelayCommand(AddMcmFile);

			_externalData.ConfigChanged += UpdateChannelsTree;
			UpdateChannelsTree();
		}

		/// <summary>
		/// Unsubscribing from ConfigChanged means the external data no longer calls back into this
		/// control. After this, _externalData is null, so no other method may run.
		/// </summary>
		public void Dispose()
		{
			PropertyChanged = null;
			Closed = null;
			_externalData.ConfigChanged -= UpdateChannelsTree;
			_externalData = null;
			_channelsBuilder.Dispose();
		}

		/// <summary>
		/// The selector never refuses to close.
		/// </summary>
		public bool TryClose()
		{
			return true;
		}

		/// <summary>
		/// This reads the live checks from the tree, not the _selectedChannels snapshot, so it can
		/// differ from what was last pushed.
		/// </summary>
		public List<Guid> SelectedChannels
		{
			get { return _channelsBuilder.GetCheckedChannelsGuids(); }
		}

		/// <summary>
		/// The builder is disposed and then reused for the new build. _selectedChannels is replaced
		/// with the channels the external data currently displays, and those channels are checked
		/// in the fresh tree.
		/// </summary>
		private void UpdateChannelsTree()
		{
			_channelsBuilder.Dispose();
			_secObjectDescription = _externalData.RootSecObjectDescription;
			_selectedChannels = new List<Guid>(_externalData.GetDisplayedChannels());
			_channelsBuilder.BuildChannelsTree(ChannelsTree, _secObjectDescription, new List<Guid>(_externalData.AllChannels), false);
			_channelsBuilder.SetCheckedChannelsByGuid(_selectedChannels);

			// Only nodes of type Work get the delete caption and CommandAction; other nodes keep
			// no button action.
			ChannelsTree.GetRoot().PerformActionOnNodes(item =>
			{
				var mcmInfo = item as CheckableWithButtonTreeViewModel;

				if (mcmInfo != null &&
					mcmInfo.TreeItemType == TreeItemType.Work)
				{
					mcmInfo.AdditionalContent = Localization.Strings.GarvaNor.Main.DeleteMcmFile;
					mcmInfo.SetCommandAction(CommandAction);
				}
			}, false);
			_channelsBuilder.ExpandAllTree(true);
		}

		/// <summary>
		/// The button sits on a file node, and the file is identified through its first realized
		/// child. For example, a file node with children A and B passes A's Id to RemoveMcmFile,
		/// which then finds the file whose tracks contain A. A node with no realized children
		/// removes nothing.
		/// </summary>
		private void CommandAction(object o)
		{
			var mcm = o as CheckableWithButtonTreeViewModel;

			if (mcm == null)
				return;

			var children = mcm.Children == null ? null : mcm.Children.RealizedChildren;
			var testMcmFile = children == null ? null : children.FirstOrDefault() as CheckableWithButtonTreeViewModel;

			if (testMcmFile == null)
				return;

			RemoveMcmFile(testMcmFile.Description.Id);
		}

		private void AddMcmFile(object o)
		{
			_externalData.AddMcmFile();
			SaveDisplayedConfig();
			UpdateChannelsTree();
		}

		/// <summary>
		/// The list is cleared and refilled in place rather than replaced, so it stays the same
		/// instance.
		/// </summary>
		private void SaveDisplayedConfig()
		{
			_selectedChannels.Clear();
			foreach (var guid in _channelsBuilder.GetCheckedChannelsGuids())
			{
				_selectedChannels.Add(guid);
			}
		}

		/// <summary>
		/// The match uses Contains on the file name, so the first stored file whose name contains
		/// fileName as a substring is taken. This only edits the selection; the storage is
		/// untouched.
		/// </summary>
		private void DeleteChannelsFromConfig(string fileName)
		{
			var removeMcmInfo = _mcmFilesStorage.Files.ToList().Find(info => info.FileName.Contains(fileName));
			if (removeMcmInfo == null) return;
			foreach (var track in removeMcmInfo.TracksInfo)
			{
				_selectedChannels.Remove(track.ChannelId);
			}
		}

		/// <summary>
		/// If Files is null or no file has a track with this channel id, nothing happens. The
		/// file's channels are dropped from the selection before the file is removed, and the
		/// pruned selection is then pushed with both flags true.
		/// </summary>
		private void RemoveMcmFile(Guid channelId)
		{
			var fileInfo = _mcmFilesStorage.Files?.FirstOrDefault(c => c.TracksInfo.Any(t => t.ChannelId == channelId));
			if (fileInfo == null) return;
			DeleteChannelsFromConfig(fileInfo.FileName);
			_externalData.RemoveMcmFile(fileInfo.FileName);
			_externalData.SetChannels(_selectedChannels, true, true);
		}

		/// <summary>
		/// The command parameter's string form must parse as a bool, such as "True" or "false". Any
		/// other text makes bool.Parse throw.
		/// </summary>
		private void SetChannels(object o)
		{
			var isAutoGridSelectEnabled = bool.Parse(o.ToString());
			SaveDisplayedConfig();
			_externalData.SetChannels(_selectedChannels, isAutoGridSelectEnabled, true);
		}
	}
}
