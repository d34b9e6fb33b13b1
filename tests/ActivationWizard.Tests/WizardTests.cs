/*
 * Each test drives one activation wizard through WizardSheet, clicking Next and reading or setting
 * page controls by field name, then checks what reached pgd.conf, the installed service or the
 * page state. Where a step raises a message box, the answer is arranged with AnswerNextMessageBox
 * before the click or Close that shows it. The tests share the program folder, which xUnit hands
 * to the constructor. Dispose runs after each test and removes every governor service and the
 * licence and dongle files it may have left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Neurotec;
using Neurotec.ActivationWizardDotNet.Forms;
using Neurotec.ActivationWizardDotNet.Forms.Pages;
using Neurotec.ActivationWizardDotNet.Forms.Pages.Dongle;
using Neurotec.ActivationWizardDotNet.Forms.Pages.DongleGateway;
using Neurotec.ActivationWizardDotNet.Forms.Pages.DongleServer;
using Neurotec.ActivationWizardDotNet.Forms.Pages.SingleComputerLicenses;
using Neurotec.ActivationWizardDotNet.Misc.Entities;
using Neurotec.LicenseCommon;
using Xunit;

namespace ActivationWizard.Tests
{
	/// <summary>
	/// xUnit runs the tests of one collection one at a time, so the shared folder and service state
	/// are never used by two tests at once.
	/// </summary>
	[Collection("Program folder")]
	public class WizardTests : IDisposable
	{
		private readonly ProgramFolder _folder;

		public WizardTests(ProgramFolder folder)
		{
			_folder = folder;
		}

		/// <summary>
		/// The Single PC wizard writes the chosen licence into pgd.conf, over one whose mode the
		/// program does not know, then installs and starts the activation service.
		/// </summary>
		[Fact]
		public void SinglePcWizardSavesChosenLicenceAndStartsTheService()
		{
			string licence = _folder.PathOf("WizardFace.lic");
			// The licence file is written afresh on every run so the wizard has exactly one
			// licence to offer.
			File.WriteAllText(licence, ProgramFolder.StandardLicense(10000, 101, 9, "FaceExtractor", "Briradex Face Extractor"));
			// A mode the program does not know must be overwritten, not kept, by the wizard.
			File.WriteAllText(_folder.PathOf("pgd.conf"), "Mode = 4\n");
			// Clears any earlier log so the wait for "PG started." only sees this run's service.
			File.Delete(_folder.PathOf("pgd.log"));
			using (MainWindow window = new MainWindow())
			using (WizardSheet wizard = new WizardSheet(new SingleComputerLicenseActivationForm(window.Form)))
			{
				wizard.Next();
				Assert.IsType<LicenseManagementPage>(wizard.Page);
				// Next with no licence checked stays on the page; its message box is answered OK
				// in advance.
				MainWindow.AnswerNextMessageBox("OK");
				wizard.Next();
				Assert.IsType<LicenseManagementPage>(wizard.Page);

				// Single() fails the test unless exactly one licence is listed.
				wizard.Control<ListView>("lvLicenses").Items.Cast<ListViewItem>().Single().Checked = true;
				wizard.Next();
				Assert.IsType<LaunchServicePage>(wizard.Page);

				wizard.Control<Button>("btnInstallService").PerformClick();
				Assert.True(window.WaitFor(() => wizard.Control<Label>("lblPressHere").Text.StartsWith("Installation is finished"), 60));

				// The whole file must be exactly these two lines, the unknown mode replaced by
				// "single".
				Assert.Equal(new[] { "Mode = single", "LicenseFile = " + licence }, File.ReadAllLines(_folder.PathOf("pgd.conf")));
				// Assert.Single also fails if the install left more than one governor service.
				NProtectionGovernor service = Assert.Single(NProtectionGovernor.QueryExisting());
				Assert.Equal(WindowsServices.ServiceStatus.ServiceRunning, service.GetStatus());
				// The log can appear after the service reports running, so it is polled rather
				// than read once.
				Assert.True(window.WaitFor(() => File.Exists(_folder.PathOf("pgd.log")) && File.ReadAllText(_folder.PathOf("pgd.log")).Contains("PG started."), 20));
			}
		}

		/// <summary>
		/// Cancelling a wizard while its service install pauses between steps waits until the install
		/// has stopped.
		/// </summary>
		[Fact]
		public void CancelledInstallStopsBeforeTheWizardCloses()
		{
			using (MainWindow window = new MainWindow())
			using (WizardSheet wizard = new WizardSheet(new DongleGatewayActivationForm(window.Form)))
			{
				// Two Next clicks lead past the options page to the launch page.
				wizard.Next();
				wizard.Next();
				LaunchServicePage page = Assert.IsType<LaunchServicePage>(wizard.Page);
				wizard.Control<Button>("btnInstallService").PerformClick();
				// Once the second status item is complete, the install is paused between steps.
				Assert.True(window.WaitFor(() => wizard.Control<StatusList>("slStatus").Items[1].Status == StatusItem.CurrentStatus.Complete, 20));
				// "Yes" confirms the cancel prompt that Close raises.
				MainWindow.AnswerNextMessageBox("Yes");
				page.FindForm().Close();
				// If Close returned before the install ended, the worker would still be busy here.
				Assert.False(MainWindow.Field<System.ComponentModel.BackgroundWorker>(page, "bwMain").IsBusy);
				Assert.Empty(NProtectionGovernor.QueryExisting());
			}
		}

		/// <summary>
		/// The dongle wizard's first page lists the attached dongles and the licences of the chosen
		/// one, and keeps that choice on Refresh; without dongles it says so and keeps Next off.
		/// </summary>
		[Fact]
		public void DongleWizardListsAttachedDongles()
		{
			// Each "dongle" line starts a dongle, followed by its licence lines; the first
			// dongle's two licences should list with counts 5 and 10.
			File.WriteAllText(_folder.PathOf("tests.dongles"), "dongle 1200 305419896\n101 SingleComputer 5\n103 OutputLicense 10\ndongle 1300 4000000000\n102 Component 3\n");
			using (MainWindow window = new MainWindow())
			{
				using (WizardSheet wizard = new WizardSheet(new DongleActivationForm(window.Form)))
				{
					Assert.IsType<EnumerateDonglePage>(wizard.Page);
					Assert.Equal("Connected!", wizard.Control<Label>("lblStatus").Text);
					Assert.Equal(new[] { "1200", "1300" }, wizard.Control<ComboBox>("cbConnectedDongles").Items.Cast<string>());
					// Each listed row becomes its name plus its count, so the listings below
					// compare as plain strings.
					Func<string[]> listed = () => wizard.Control<ListView>("lvDongle").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
					Assert.Equal(new[] { "Briradex Face Extractor 5", "Briradex Iris Template Output 10" }, listed());
					wizard.Control<ComboBox>("cbConnectedDongles").SelectedIndex = 1;
					Assert.Equal(new[] { "Briradex Fingerprint Matcher Component 3" }, listed());
					// Calls the page's refresh handler directly, with no sender, as a button click
					// would.
					MainWindow.Call(wizard.Page, "btnRefresh_Click", null, EventArgs.Empty);
					Assert.Equal("1300", wizard.Control<ComboBox>("cbConnectedDongles").SelectedItem);
					Assert.Equal(new[] { "Briradex Fingerprint Matcher Component 3" }, listed());
					wizard.Next();
					Assert.IsType<LaunchServicePage>(wizard.Page);
				}

				// With no dongle file, the second sheet finds no dongles.
				File.Delete(_folder.PathOf("tests.dongles"));
				using (WizardSheet wizard = new WizardSheet(new DongleActivationForm(window.Form)))
				{
					Assert.Equal("Disconnected!", wizard.Control<Label>("lblStatus").Text);
					// The Next button belongs to the form holding the page, not to the page
					// itself.
					Assert.False(MainWindow.Field<Button>(wizard.Page.Parent.FindForm(), "nextButton").Enabled);
				}
			}
		}

		/// <summary>
		/// The server wizard's options go into the server configuration that the install writes to
		/// pgd.conf.
		/// </summary>
		[Fact]
		public void ServerWizardOptionsReachPgdConf()
		{
			using (MainWindow window = new MainWindow())
			using (WizardSheet wizard = new WizardSheet(new DongleServerActivationForm(window.Form)))
			{
				wizard.Next();
				Assert.IsType<DongleServerOptionsPage>(wizard.Page);
				wizard.Control<TextBox>("tbIPAddress").Text = "127.0.0.1";
				wizard.Control<TextBox>("tbPort").Text = "5100";
				wizard.Control<CheckBox>("cbBroadcastEnabled").Checked = true;
				wizard.Control<TextBox>("tbBroadcastPort").Text = "16700";
				wizard.Control<TextBox>("tbBroadcastGroup").Text = "lab";
				// This object is read before Next; the saved values below show that Next copied
				// the textboxes into it.
				NPgdServer server = MainWindow.Field<NPgdServer>(wizard.Page, "_licensingType");
				wizard.Next();
				Assert.IsType<EnumerateDonglePage>(wizard.Page);

				// Saving and reading back checks that every option survives a round trip through
				// pgd.conf.
				NPgd pgd = new NPgd(_folder.PathOf("pgd.conf"));
				pgd.SavePgFile(server);
				NPgdServer saved = Assert.IsType<NPgdServer>(pgd.ReadPgFile());
				Assert.Equal("127.0.0.1", saved.Address);
				Assert.Equal(5100, saved.Port);
				Assert.Equal(NPgdBroadcastConfig.Enabled, saved.BroadcastConfig);
				Assert.Equal(16700, saved.BroadcastPort);
				Assert.Equal("lab", saved.BroadcastServerGroup);
			}
		}

		/// <summary>
		/// The client wizard takes the server address and port into pgd.conf, and keeps the user on
		/// its options page for a missing address or a port out of range.
		/// </summary>
		[Fact]
		public void ClientWizardOptionsReachPgdConfAndBadOnesAreRefused()
		{
			using (MainWindow window = new MainWindow())
			using (WizardSheet wizard = new WizardSheet(new DongleGatewayActivationForm(window.Form)))
			{
				wizard.Next();
				Assert.IsType<DongleGatewayOptionsPage>(wizard.Page);
				NPgdGateway gateway = MainWindow.Field<NPgdGateway>(wizard.Page, "_licensingType");

				// Broadcast is off here, so only the address and port are checked.
				wizard.Control<CheckBox>("cbBroadcastEnabled").Checked = false;
				MainWindow.AnswerNextMessageBox("OK");
				wizard.Control<TextBox>("tbIPAddress").Text = string.Empty;
				wizard.Next();
				Assert.IsType<DongleGatewayOptionsPage>(wizard.Page);

				MainWindow.AnswerNextMessageBox("OK");
				wizard.Control<TextBox>("tbIPAddress").Text = "192.168.1.20";
				// A port above 65535 is out of range and must be refused.
				wizard.Control<TextBox>("tbPort").Text = "70000";
				wizard.Next();
				Assert.IsType<DongleGatewayOptionsPage>(wizard.Page);

				// A valid port raises no message box, so no answer is arranged.
				wizard.Control<TextBox>("tbPort").Text = "5200";
				wizard.Next();
				Assert.IsType<LaunchServicePage>(wizard.Page);

				NPgd pgd = new NPgd(_folder.PathOf("pgd.conf"));
				pgd.SavePgFile(gateway);
				NPgdGateway saved = Assert.IsType<NPgdGateway>(pgd.ReadPgFile());
				Assert.Equal("192.168.1.20", saved.Address);
				Assert.Equal(5200, saved.Port);
				Assert.Equal(NPgdBroadcastConfig.Disabled, saved.BroadcastConfig);
			}
		}

		/// <summary>
		/// The next test's Assert.Single and Assert.Empty counts rely on no governor service
		/// surviving this one.
		/// </summary>
		public void Dispose()
		{
			foreach (NProtectionGovernor service in NProtectionGovernor.QueryExisting())
			{
				service.Stop();
				service.Remove();
			}
			File.Delete(_folder.PathOf("WizardFace.lic"));
			File.Delete(_folder.PathOf("tests.dongles"));
		}
	}
}
