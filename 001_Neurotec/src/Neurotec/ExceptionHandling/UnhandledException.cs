using System;
using System.Threading;
using System.Windows.Forms;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ExceptionHandling
{
	/// <summary>
	/// Shows and logs the exceptions nobody caught, on the UI thread and on other threads. It must be
	/// created before the first window, as Program.Main does.
	/// </summary>
	public class UnhandledException
	{
		public UnhandledException()
		{
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += OnThreadException;
			AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
		}

		private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			Report(e.Exception);
		}

		private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Report(e.ExceptionObject as Exception);
		}

		private static void Report(Exception exception)
		{
			if (exception == null)
				return;
			try
			{
				Utilities.WriteToLog("Unhandled exception: {0}", exception);
			}
			catch
			{
				// The message below still tells the user.
			}
			Utilities.ShowError("Unexpected error occurred.{0}Reason: {1}", Environment.NewLine, exception.Message);
		}
	}
}
