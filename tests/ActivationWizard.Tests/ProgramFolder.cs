using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Neurotec.Licensing.Domain.Misc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ActivationWizard.Tests
{
	/// <summary>
	/// The tests run in a program folder of their own (bin/tests/) that holds the program, its
	/// stand-ins and data files.
	/// The online-services stand-in runs on a free port for the whole run, and the settings file of the
	/// test host points the program's proxy setting at it, as a user's settings would.
	/// </summary>
	public sealed class ProgramFolder : IDisposable
	{
		private readonly Process _onlineServices;

		public ProgramFolder()
		{
			// Windows Forms opens the display on first use; opening it here, before the tests start
			// other processes, makes a missing display fail the run at once.
			new System.Windows.Forms.Form().Dispose();
			Location = Utilities.GetCurrentApplicationLocation();
			ServicesState = Path.Combine(Path.GetTempPath(), "aw-tests-services-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("SCM_STATE_DIR", ServicesState);
			Environment.SetEnvironmentVariable("NLICENSEMANAGER_DONGLES", Path.Combine(Location, "tests.dongles"));

			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			ProxyAddress = "http://127.0.0.1:" + port;
			_onlineServices = Process.Start(new ProcessStartInfo(Path.Combine(Location, "OnlineServices.exe"), port.ToString())
			{
				UseShellExecute = false,
				RedirectStandardOutput = true
			});
			_onlineServices.StandardOutput.ReadLine();
			new Thread(() => _onlineServices.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();

			File.WriteAllText(SettingsFile, string.Format(
				"<config><options><property name=\"UseProxy\" value=\"True\" type=\"bool\" />" +
				"<property name=\"ProxyAddress\" value=\"{0}\" type=\"str\" /></options></config>", ProxyAddress));
		}

		public string Location { get; private set; }

		public string ProxyAddress { get; private set; }

		public string ServicesState { get; private set; }

		public string SettingsFile
		{
			get { return Path.Combine(Location, Utilities.GetCurrentApplicationName() + ".Settings.xml"); }
		}

		public string PathOf(string name)
		{
			return Path.Combine(Location, name);
		}

		/// <summary>
		/// A standard licence file as the program saves it: the header with distributor, licence id,
		/// sequence number and names, then the licence text.
		/// </summary>
		public static string StandardLicense(int distributor, int id, int sequence, string shortName, string longName)
		{
			return string.Format("#{0} {1} {2} /{3}/ /{4}/\r\nQUJDREVGR0hJSktMTU5PUFFSU1RVVldYWVo={5}\r\n", distributor, id, sequence, shortName, longName, sequence);
		}

		public void Dispose()
		{
			if (!_onlineServices.HasExited)
				_onlineServices.Kill();
			File.Delete(SettingsFile);
			if (Directory.Exists(ServicesState))
				Directory.Delete(ServicesState, true);
		}
	}

	[CollectionDefinition("Program folder")]
	public class ProgramFolderCollection : ICollectionFixture<ProgramFolder>
	{
	}
}
