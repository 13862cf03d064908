/*
 * Real-time channel controller that does nothing. It reports that no channel exists and lists
 * none, yet GetRealTimeCameraChannel returns an available channel for any id. Its mutating methods
 * are empty, and this class never raises its events.
 */
using System;
using System.Collections.Generic;
using Gardalor;
using Gardalor.RealTimeFrameProviding;

namespace GarvaNor.Stubs
{
	internal class StubRtChannelsController : IRtChannelsController, IService, IRtChannelsProvider
	{
		public event Action<Guid> RtChannelAdded;

		public event Action<Guid> RtChannelRemoving;

		public event Action<Guid> RtChannelRemoved;

		public event Action<Guid> RtChannelStoped;

		public event Action<Guid> RtChannelStarted;

		public bool IsRealTimeCameraChannelExist(Guid channelId)
		{
			return false;
		}

		public RealTimeCameraChannel GetRealTimeCameraChannel(Guid channelId)
		{
			// A new instance is built on every call, so two calls never return the same object.
			return new RealTimeCameraChannel(available: true, supportsGetFirstFrameInTheBackground: true);
		}

		public IEnumerable<RealTimeCameraChannel> GetAllRealTimeCameraChannels()
		{
			return new List<RealTimeCameraChannel>();
		}

		public void RemoveRtChannel(Guid channelId)
		{
		}

		public void RemoveAllRtChannels()
		{
		}

		public void AddRtChannel(Guid channelId)
		{
		}

		public void StartRtChannel(Guid channelId)
		{
		}

		public void StopRtChannel(Guid channelId)
		{
		}
	}
}
