/*
 * A side-panel button for channel selection that creates its ChannelsSelector on the first request
 * and wraps it in an UndockableContent. The content's top margin is the button's vertical offset
 * inside the enclosing ToolPanel. The base class stores the result in ContentInstance, and later
 * requests return that stored instance.
 */
using System;
using System.Windows;
using Gardalor.GUI;
using GUISDK.Helpers;
using GUISDK.SidePanel;
using GUISDK.Themes;
using Localization;

namespace GarvaNor
{
	internal class ChannelsSelectorButton : McmToolPanelButton
	{
        private IMcmToolPanelExternalData _externalData;
        private readonly IMcmFilesStorage _mcmFilesStorage;

        /// <summary>
        /// Overrides the base value of false, so this button can be unselected.
        /// </summary>
        public override bool CanUnselect
        {
            get { return true; }
        }

		public ChannelsSelectorButton(IMcmToolPanelExternalData externalData, IMcmFilesStorage mcmFilesStorage)
			: base(Localization.Strings.GUI.ToolPanel.Channels, PathIconDictionary.GetTemplateByName("Camera32Px"))
		{
			if (mcmFilesStorage == null)
				throw new ArgumentNullException("mcmFilesStorage");
			_externalData = externalData;
            _mcmFilesStorage = mcmFilesStorage;
			PlaceContentAboutButton = false;
		}

		/// <summary>
		/// Only the external data reference is released here; the base class disposes the content.
		/// </summary>
		public override void Dispose()
		{
			_externalData = null;
			base.Dispose();
		}

		/// <summary>
		/// If finding the ToolPanel or translating the point throws, the error is logged and
		/// relativePoint stays (0,0), so the content sits at the top. For example, a button 120 px
		/// below the panel's top gives a top margin of 120.
		/// </summary>
		protected override IUndockableContent TryGetContentInternal()
		{
			if (ContentInstance != null)
				return ContentInstance;
			var content = new ChannelsSelector(_externalData, _mcmFilesStorage);
            var relativePoint = new Point();
            try
            {
                var toolPanel = AncestorHelper.FindVisualParent<ToolPanel>(this);
                relativePoint = TranslatePoint(new Point(0, 0), toolPanel);
            }
            catch (Exception exception)
            {
                Log.Write(exception, "Failed to determine the position of the camera selection buttons relative to ToolPanel");
            }
			return new UndockableContent(Localization.Strings.GUI.MainWindow.ChannelSelectionDialogTitle, false, true, content)
			{
				VerticalAlignment = VerticalAlignment.Top,
				Margin = new Thickness(0, relativePoint.Y, 0, 0),
				HorizontalAlignment = HorizontalAlignment.Left,
				HorizontalContentAlignment = HorizontalAlignment.Left
			};
		}
	}
}
