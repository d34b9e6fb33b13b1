using System;
using System.IO;
using System.Windows.Forms;

namespace Neurotec.Licensing.Domain.Misc
{
	/// <summary>
	/// Program folder and name, message boxes and the program's log file ("&lt;application name&gt;.log"
	/// in the program folder).
	/// </summary>
	public static class Utilities
	{
		private static readonly object LogLock = new object();

		/// <summary>
		/// The program folder, always with a trailing separator, so a file name can be appended to it.
		/// </summary>
		public static string GetCurrentApplicationLocation()
		{
			string location = AppDomain.CurrentDomain.BaseDirectory;
			return location.EndsWith(Path.DirectorySeparatorChar.ToString()) ? location : location + Path.DirectorySeparatorChar;
		}

		public static string GetCurrentApplicationName()
		{
			return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
		}

		public static string GetCurrentApplicationFilePath()
		{
			return Application.ExecutablePath;
		}

		/// <summary>
		/// Every file with that name under root, subfolders included.
		/// </summary>
		public static string[] GetAllFileNames(string root, string fileName)
		{
			return Directory.GetFiles(root, fileName, SearchOption.AllDirectories);
		}

		public static bool ShowQuestion(string text)
		{
			return ShowQuestion(text, MessageBoxDefaultButton.Button1);
		}

		public static bool ShowQuestion(string format, params object[] args)
		{
			return ShowQuestion(string.Format(format, args));
		}

		public static bool ShowQuestion(string text, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(text, GetCurrentApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton) == DialogResult.Yes;
		}

		public static void ShowError(string text)
		{
			MessageBox.Show(text, GetCurrentApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowError(string format, params object[] args)
		{
			ShowError(string.Format(format, args));
		}

		public static void ShowInformation(string text)
		{
			MessageBox.Show(text, GetCurrentApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static void ShowInformation(string format, params object[] args)
		{
			ShowInformation(string.Format(format, args));
		}

		public static void WriteToLog(string text)
		{
			lock (LogLock)
			{
				File.AppendAllText(GetLogFileName(), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, text, Environment.NewLine));
			}
		}

		public static void WriteToLog(string format, params object[] args)
		{
			WriteToLog(string.Format(format, args));
		}

		/// <summary>
		/// The whole log, or an empty string when nothing was logged yet.
		/// </summary>
		public static string ReadLog()
		{
			lock (LogLock)
			{
				string fileName = GetLogFileName();
				return File.Exists(fileName) ? File.ReadAllText(fileName) : string.Empty;
			}
		}

		public static void ExitApplication()
		{
			Application.Exit();
		}

		private static string GetLogFileName()
		{
			return Path.Combine(GetCurrentApplicationLocation(), GetCurrentApplicationName() + ".log");
		}
	}
}
