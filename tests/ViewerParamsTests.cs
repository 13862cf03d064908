/*
 * Tests that setting a channel id on McmArchiveViewerInitParams finds a channel nested two object
 * levels below the root, and that an id matching no channel still updates ChannelId.
 */
using System;
using Gardalor.Config;
using GarvaNor;
using Xunit;

public class ViewerParamsTests
{
	[Fact]
	public void ChannelIsFoundInsideANestedObjectAndAnUnknownIdKeepsIt()
	{
		var channel = new SecChannel { Id = Guid.NewGuid(), Name = "Gate" };
		var root = new SecObject();
		var child = new SecObject();
		child.ChildObject.Add(new SecObject { Channels = { channel } });
		root.ChildObject.Add(child);
		var viewer = new McmArchiveViewerInitParams(root);

		viewer.SetChannelId(channel.Id);
		Assert.Equal("Gate", viewer.ChDef.Name);
		Assert.Equal(channel.Id, viewer.ChDef.Id);

		var unknown = Guid.NewGuid();
		viewer.SetChannelId(unknown);
		Assert.Equal(unknown, viewer.ChannelId);
		// An unmatched id leaves ChDef on the channel found before.
		Assert.Equal(channel.Id, viewer.ChDef.Id);
	}
}
