using System;
using System.Collections.Generic;
using System.IO;
using Gardalor.Archiving;
using GarvaNor;
using GUISDK.GuiEngine;

/// <summary>
/// Writes .mcm files in the stand-in format and opens them through the player's storage.
/// </summary>
internal static class McmFiles
{
	public static string Write(string xml)
	{
		var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mcm");
		File.WriteAllText(fileName, xml);
		return fileName;
	}

	public static string Track(Guid id, string name, string attributes = "", string fragments = "")
	{
		return $"<track num='1' id='{id}' name='{name}' {attributes}>{fragments}</track>";
	}

	public static McmFilesStorage Storage(params string[] passwords)
	{
		return new McmFilesStorage(new FramesDecodingService(), new PasswordPresenter(passwords));
	}

	/// <summary>
	/// Answers the password dialog with the given passwords in turn, then cancels.
	/// </summary>
	public class PasswordPresenter : IWindowPresenter
	{
		private readonly Queue<string> _passwords;

		public PasswordPresenter(string[] passwords)
		{
			_passwords = new Queue<string>(passwords);
		}

		public int Asked { get; private set; }

		public bool ShowDialog(ViewModelWithOkCancelOptions viewModel)
		{
			Asked++;
			if (_passwords.Count == 0)
				return false;
			((PasswordDialogContentVm)viewModel).Password = _passwords.Dequeue();
			return true;
		}
	}
}
