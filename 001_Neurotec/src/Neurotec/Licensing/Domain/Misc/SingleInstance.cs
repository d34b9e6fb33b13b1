using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Neurotec.Licensing.Domain.Misc
{
	/// <summary>
	/// Keeps one copy of the program running. The running copy is recorded by process id and start
	/// time in "&lt;application name&gt;.pid" in the program folder, so a copy that has exited, or a
	/// later process that got its id, is not taken for it.
	/// </summary>
	public static class SingleInstance
	{
		private const int SwRestore = 9;

		[DllImport("user32.dll")]
		private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// Returns the copy that was started first and still runs; when there is none, this process
		/// is recorded as the running copy and null is returned.
		/// </summary>
		public static Process PriorProcess()
		{
			Process current = Process.GetCurrentProcess();
			string marker = Path.Combine(Utilities.GetCurrentApplicationLocation(), Utilities.GetCurrentApplicationName() + ".pid");
			if (File.Exists(marker))
			{
				string[] parts = File.ReadAllText(marker).Split(' ');
				int id;
				long started;
				if (parts.Length == 2 && int.TryParse(parts[0], out id) && long.TryParse(parts[1], out started) && id != current.Id)
				{
					try
					{
						Process prior = Process.GetProcessById(id);
						// Start times are compared to the second, as they are read back from the system.
						if (!prior.HasExited && Math.Abs(prior.StartTime.ToUniversalTime().Ticks - started) < TimeSpan.TicksPerSecond)
						{
							return prior;
						}
					}
					catch (ArgumentException)
					{
						// No process with that id any more.
					}
				}
			}
			File.WriteAllText(marker, string.Format("{0} {1}", current.Id, current.StartTime.ToUniversalTime().Ticks));
			return null;
		}

		/// <summary>
		/// Restores the main window of the given process and brings it to the front.
		/// </summary>
		public static void SetFocus(Process process)
		{
			IntPtr window = process.MainWindowHandle;
			ShowWindowAsync(window, SwRestore);
			SetForegroundWindow(window);
		}
	}
}
