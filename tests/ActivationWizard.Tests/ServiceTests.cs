using System;
using System.IO;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet.Misc.Entities;
using Neurotec.LicenseCommon;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class ServiceTests : IDisposable
	{
		private readonly ProgramFolder _folder;

		public ServiceTests(ProgramFolder folder)
		{
			_folder = folder;
			File.Delete(_folder.PathOf("pgd.log"));
		}

		/// <summary>
		/// The status panel's button installs and starts the activation service, then stops it; the
		/// panel follows its state.
		/// </summary>
		[Fact]
		public void StatusPanelButtonStartsAndStopsTheService()
		{
			using (MainWindow window = new MainWindow())
			{
				// The first click installs and starts the service, and the panel is updated by the
				// time the handler returns.
				window.Invoke("btnStartStop_Click", null, EventArgs.Empty);
				Assert.Equal("Running", window.Field<Label>("lblPgIsRunning").Text);
				Assert.Contains("Service status: ServiceRunning", window.Field<RichTextBox>("tbPgsInfo").Text);
				Assert.True(window.WaitFor(() => File.Exists(_folder.PathOf("pgd.log")) && File.ReadAllText(_folder.PathOf("pgd.log")).Contains("PG started."), 20));

				window.Invoke("btnStartStop_Click", null, EventArgs.Empty);
				Assert.Equal("Not running!", window.Field<Label>("lblPgIsRunning").Text);
				// The log is read as soon as the second click returns, with no wait, so the stop
				// line must already be there.
				Assert.Contains("PG stopped", File.ReadAllText(_folder.PathOf("pgd.log")));
				// Exactly one service may be installed, and it must now be stopped.
				NProtectionGovernor service = Assert.Single(NProtectionGovernor.QueryExisting());
				Assert.Equal(WindowsServices.ServiceStatus.ServiceStopped, service.GetStatus());
			}
		}

		/// <summary>
		/// The panel text names each installed service, and the log or its absence.
		/// </summary>
		[Fact]
		public void RunningServicesTextReportsStoppedServiceAndMissingLog()
		{
			bool running;
			// The constructor deleted the log and no service runs yet.
			Assert.Contains("pgd.log file not found!", Diagnostics.GetRunningPgsInfo(out running));
			Assert.False(running);

			// Create installs the service without starting it, so it is reported as stopped.
			NProtectionGovernor.Create("Briradex", _folder.PathOf("pg.exe"));
			string text = Diagnostics.GetRunningPgsInfo(out running);
			Assert.False(running);
			Assert.Contains("Service status: ServiceStopped", text);
			Assert.Contains("No activation services are running!", text);
		}

		public void Dispose()
		{
			// Each service is stopped before it is removed.
			foreach (NProtectionGovernor service in NProtectionGovernor.QueryExisting())
			{
				service.Stop();
				service.Remove();
			}
		}
	}
}
