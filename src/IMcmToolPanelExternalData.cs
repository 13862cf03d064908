/*
 * Contract that the player window offers to tool-panel parts: channel lists, pushing a channel set
 * into the grid, adding or removing MCM files, and a config-changed event.
 */
using System;
using System.Collections.Generic;
using Gardalor;
using Gardalor.GUI;

namespace GarvaNor
{
	internal interface IMcmToolPanelExternalData : IToolPanelMouseController, IPanelLogoExternalData
	{
		event Action ConfigChanged;

		ISecObjectDescription RootSecObjectDescription { get; }

		void SetChannels(IEnumerable<Guid> availableChannels, bool isAutoGridSelectEnabled, bool reinit);

		IEnumerable<Guid> GetDisplayedChannels();

		IEnumerable<Guid> AllChannels { get; }

		void RemoveMcmFile(string fileName);

		void AddMcmFile();
	}
}
