using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Neurotec;
using Neurotec.ActivationWizardDotNet;
using Neurotec.Licensing.Domain.Misc;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class StartTests
	{
		private readonly ProgramFolder _folder;

		public StartTests(ProgramFolder folder)
		{
			_folder = folder;
		}

		/// <summary>
		/// The main window lists the licences of the program folder with their product type and a node
		/// per attached dongle, and writes pgd.conf when it closes.
		/// </summary>
		[Fact]
		public void MainWindowListsFolderLicencesAndDongles()
		{
			string licence = _folder.PathOf("StartFace.lic");
			File.WriteAllText(licence, ProgramFolder.StandardLicense(10000, 101, 7, "FaceExtractor", "Briradex Face Extractor"));
			File.WriteAllText(_folder.PathOf("tests.dongles"), "dongle 1200 305419896\n101 SingleComputer 5\ndongle 1300 4000000000\n102 Component 3\n");
			File.Delete(_folder.PathOf("pgd.conf"));
			try
			{
				using (MainWindow window = new MainWindow())
				{
					NLicenseList products = window.Form.LockProductList();
					try
					{
						NLicense listed = Assert.Single(products, l => l.Path == licence);
						Assert.Equal(NProductType.Face, listed.ProductType);
						Assert.Equal(7, listed.SerialNumber.SequenceNumber);
					}
					finally
					{
						window.Form.UnlockProductList();
					}

					Assert.True(window.WaitFor(() => window.ProductView.DongleList != null, 30));
					Dictionary<string, NDongleLicenseList> dongles = window.ProductView.DongleList;
					Assert.Equal(new[] { "Dongle (Id: 1200)", "Dongle (Id: 1300)" }, dongles.Keys);
					Assert.Contains(dongles["Dongle (Id: 1300)"], pair => pair.Key.LongName == "Briradex Fingerprint Matcher Component" && pair.Value == 3);
				}
				Assert.Equal("Mode = single", File.ReadAllText(_folder.PathOf("pgd.conf")).Trim());
			}
			finally
			{
				File.Delete(licence);
				File.Delete(_folder.PathOf("tests.dongles"));
			}
		}

		/// <summary>
		/// The Refresh button waits for the background refresh to wind down and starts it again, so
		/// the status bar counts down once more.
		/// </summary>
		[Fact]
		public void BackgroundRefreshRunsAgainAfterRefresh()
		{
			using (MainWindow window = new MainWindow())
			{
				ToolStripStatusLabel status = window.Field<ToolStripStatusLabel>("tslblStatus");
				Assert.True(window.WaitFor(() => status.Text.StartsWith("Refreshing in"), 30));
				window.Invoke("btnRefresh_Click", null, EventArgs.Empty);
				Assert.True(window.WaitFor(() => status.Text.StartsWith("Refreshing in"), 20));
			}
		}

		/// <summary>
		/// A second start finds the running copy, hands it the focus and exits.
		/// </summary>
		[Fact]
		public void SecondStartExitsWhileFirstRuns()
		{
			string program = _folder.PathOf("ActivationWizardDotNet.exe");
			string marker = _folder.PathOf("ActivationWizardDotNet.pid");
			File.Delete(marker);
			using (Process first = Process.Start(new ProcessStartInfo(program) { UseShellExecute = false }))
			{
				try
				{
					Stopwatch watch = Stopwatch.StartNew();
					while (!File.Exists(marker) && watch.ElapsedMilliseconds < 30000)
						System.Threading.Thread.Sleep(100);
					Assert.StartsWith(first.Id + " ", File.ReadAllText(marker));

					using (Process second = Process.Start(new ProcessStartInfo(program) { UseShellExecute = false }))
					{
						Assert.True(second.WaitForExit(30000));
					}
					Assert.False(first.HasExited);
				}
				finally
				{
					first.Kill();
					first.WaitForExit();
				}
			}
		}
	}
}
