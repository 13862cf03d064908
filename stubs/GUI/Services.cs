// Stand-in for the maker's GUI SDK (the services the player is started with), which can't be had: only the members the player calls.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Gardalor.Archiving;
using Microsoft.Win32;

namespace Gardalor.GUI.ArchiveEpisodes
{
	public interface IArchiveEpisodesGuiService
	{
	}

	/// <summary>
	/// Archive episodes are not part of this stand-in.
	/// </summary>
	public class DummyArchiveEpisodesGuiService : IArchiveEpisodesGuiService
	{
	}
}

namespace Gardalor.GUI.ChannelSelectors
{
	public interface IMultiServerConfigReader
	{
	}

	/// <summary>
	/// The player reads no server, so there is no server config to read.
	/// </summary>
	public class MultiServerConfigReader : IMultiServerConfigReader
	{
	}
}

namespace Gardalor.GUI.Common
{
	public interface IUserInteractiveService
	{
		void ShowInfo(string message);

		bool GetUserConfirmation(string message, string caption);
	}

	public class UserInteractiveService : IUserInteractiveService
	{
		public void ShowInfo(string message)
		{
			MessageBox.Show(message);
		}

		public bool GetUserConfirmation(string message, string caption)
		{
			return MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
		}
	}
}

namespace Gardalor.GUI.Common.ClientConfig
{
	public interface IClientConfigsProvider
	{
	}

	/// <summary>
	/// The player keeps no client settings.
	/// </summary>
	public class ClientConfigsProvider : IClientConfigsProvider
	{
	}
}

namespace Gardalor.GUI.Common.VideoFramesProviding
{
	/// <summary>
	/// Takes still frames from a viewer; with no decoded video there are none.
	/// </summary>
	public class VideoFrameExtractor
	{
	}

	public interface IArchiveFramesReceiverFabric
	{
		IFramesDecodingService FramesDecodingService { get; }
	}

	public class ArchiveFramesReceiverFabric : IArchiveFramesReceiverFabric
	{
		public ArchiveFramesReceiverFabric(IFramesDecodingService framesDecodingService)
		{
			FramesDecodingService = framesDecodingService;
		}

		public IFramesDecodingService FramesDecodingService { get; }
	}
}

namespace Gardalor.GUI.GIS
{
	public interface IVideoCardsInfoProvider
	{
		/// <summary>
		/// True when the video card can't render the window.
		/// </summary>
		bool IsSoftwareRenderingNeeded { get; }
	}

	public class VideoCardsInfoProvider : IVideoCardsInfoProvider
	{
		public bool IsSoftwareRenderingNeeded => RenderCapability.Tier >> 16 == 0;
	}

	public class RenderModeSwitcher
	{
		private readonly IVideoCardsInfoProvider _videoCardsInfoProvider;

		public RenderModeSwitcher(IVideoCardsInfoProvider videoCardsInfoProvider)
		{
			_videoCardsInfoProvider = videoCardsInfoProvider;
		}

		public void ChangeRenderModeIfNeeded()
		{
			if (_videoCardsInfoProvider.IsSoftwareRenderingNeeded)
				RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
		}
	}
}

namespace Gardalor.GUI.GridControlToolPanel
{
	public interface IPlayerAppTerminator
	{
		void Terminate(string reason);
	}

	/// <summary>
	/// Ends the application.
	/// </summary>
	public class PlayerAppTerminator : IPlayerAppTerminator
	{
		public void Terminate(string reason)
		{
			Logger.Warning("The player terminates. " + reason);
			Application.Current?.Shutdown();
		}
	}
}

namespace Gardalor.GUI.Security.DigitalSignature
{
	/// <summary>
	/// An archive file's signature as the file holds it.
	/// </summary>
	public class DigitalSignatureInfo
	{
		public DigitalSignatureInfo(string signature)
		{
			Signature = signature;
		}

		public string Signature { get; }
	}

	public interface IArchiveDigitalSignatureProvider
	{
		DigitalSignatureInfo FindSignatureForChannel(Guid cameraId);
	}

	public interface IDigitalSignatureService
	{
		string DigitalSignatureFileExtension { get; }
	}

	public class DigitalSignatureService : IDigitalSignatureService
	{
		public string DigitalSignatureFileExtension => "sig";
	}

	public interface IDigitalSignatureViewer
	{
		/// <summary>
		/// Asks for a signature file, then shows it.
		/// </summary>
		void View();

		void View(string fileName);
	}

	/// <summary>
	/// Shows a signature file's text; it does not verify it.
	/// </summary>
	public class DigitalSignatureViewer : IDigitalSignatureViewer
	{
		private readonly IDigitalSignatureService _digitalSignatureService;

		public DigitalSignatureViewer(IDigitalSignatureService digitalSignatureService)
		{
			_digitalSignatureService = digitalSignatureService;
		}

		public void View()
		{
			var extension = "*." + _digitalSignatureService.DigitalSignatureFileExtension;
			var dialog = new OpenFileDialog { Filter = extension + "|" + extension };
			if (dialog.ShowDialog() == true)
				View(dialog.FileName);
		}

		public void View(string fileName)
		{
			new Window
			{
				Title = Path.GetFileName(fileName),
				Width = 600,
				Height = 400,
				Content = new TextBox { Text = File.ReadAllText(fileName), IsReadOnly = true, TextWrapping = TextWrapping.Wrap }
			}.Show();
		}
	}
}
