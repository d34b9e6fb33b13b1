/*
 * Keeps the license list that this window's view and its background worker share, and drives the
 * activation actions. Load reads settings, finds product folders, loads the licenses from the
 * standard folder and reads the licensing choice from pgd.conf. Shown then starts a worker that
 * loops until cancelled. Each round it refreshes the service panel, updates licenses that need it,
 * and rescans attached dongles, then counts down 20 seconds. Each modal action is wrapped in
 * SuspendBackgroundRefreshing and ResumeBackgroundRefreshing, so the loop is stopped while a
 * dialog or edit runs. Worker-side UI updates go through Invoke.
 */
using Neurotec.ActivationWizardDotNet.Forms.GUI;
using Neurotec.ActivationWizardDotNet.Properties;
using CommonTools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Neurotec.Gui;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.LicenseCommon;
using static Neurotec.LicenseCommon.WindowsServices;
using Neurotec.Licensing;
using Neurotec.ActivationWizardDotNet.Forms.Pages;
using Neurotec.ActivationWizardDotNet.Forms.Pages.Dongle;
using Neurotec.ActivationWizardDotNet.Forms.Pages.DongleServer;
using Neurotec.ActivationWizardDotNet.Forms.Pages.SingleComputerLicenses;
using Neurotec.ActivationWizardDotNet.Forms.Pages.DongleGateway;
using Neurotec.ActivationWizardDotNet.Misc.Entities;

namespace Neurotec.ActivationWizardDotNet.Forms
{
	public partial class MainForm : Form
	{
		#region Private fields

		/// <summary>
		/// Shared by the UI thread and the dongle-enumerator worker. Outside Load, every access
		/// goes through LockProductList/UnlockProductList.
		/// </summary>
		private readonly NLicenseList _productList = new NLicenseList();
		/// <summary>
		/// A Mutex belongs to the thread that acquired it. It can be re-entered on that thread but
		/// must be released the same number of times, from that thread.
		/// </summary>
		private readonly Mutex _productListMutex = new Mutex();
		/// <summary>
		/// Taken by the worker for a whole refresh round, including the countdown. No other code in
		/// this class locks it.
		/// </summary>
		private readonly object _updateLock = new object();
		/// <summary>
		/// Stops the Ctrl+Shift+D shortcut from opening a second deactivation form while one is
		/// already showing.
		/// </summary>
		private bool _deactivationWindowLaunched;

		#endregion

		#region Public static properties

		/// <summary>
		/// Passes straight through to the base. Because it is sealed, the assignment in the
		/// constructor cannot reach an override in a derived class.
		/// </summary>
		public sealed override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// Null until MainForm_Load builds it from pgd.conf next to the application. OnFormClosed
		/// writes CurrentLicensing back through it.
		/// </summary>
		public NPgd PgdFile { get; private set; }

		/// <summary>
		/// Static, so it is shared across instances. Load sets it, falling back to NPgdSingle, and
		/// OnFormClosed saves it.
		/// </summary>
		public static NPgdLicensingType CurrentLicensing { get; set; }
		
		#endregion

		#region Public constructors

		public MainForm()
		{
			InitializeComponent();

			// Puts the application name in the title bar, replacing the placeholder text set in
			// InitializeComponent.
			Text = Utilities.GetCurrentApplicationName();

			tslblStatus.Text = "Ready ...";
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Blocks until the list is free and returns it while still locked. The caller must call
		/// UnlockProductList on the same thread, in a finally. Otherwise the worker's next
		/// LockProductList waits forever.
		/// </summary>
		public NLicenseList LockProductList()
		{
			_productListMutex.WaitOne();
			return _productList;
		}

		public void UnlockProductList()
		{
			_productListMutex.ReleaseMutex();
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Searches only while ProductFolders is empty. It adds the parent of the application
		/// folder, then every existing &lt;root&gt;\&lt;product&gt;\Bin\Win64_x64 or Win32_x86
		/// folder.
		/// </summary>
		private static void CheckDirectories()
		{
			string currentApplicationLocation = Utilities.GetCurrentApplicationLocation();
			try
			{
				// The folder above the application's, as the location ends with a separator. For
				// C:\r\p\x\y\z\w\ the search location is C:\r\p\x\y\z, and the root below, three levels
				// further up, is C:\r\p.
				string searchLocation = Path.GetDirectoryName(Path.GetDirectoryName(currentApplicationLocation));

				if (Singleton<ProjectSettings>.Instance.ProductFolders.Count == 0)
				{
					if (!Singleton<ProjectSettings>.Instance.ProductFolders.Contains(searchLocation))
					{
						Singleton<ProjectSettings>.Instance.ProductFolders.Add(searchLocation);
					}

					// GetDirectoryName returns null at a drive root and passes a null argument
					// through as null. A path that is too shallow therefore ends up null and skips
					// the scan.
					string neurotechRootPath = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(searchLocation)));

					if (neurotechRootPath != null)
					{
						// GetDirectories returns full paths, and Path.Combine returns its second
						// argument when that argument is rooted. With root C:\r\p and product
						// C:\r\p\A, the candidate is C:\r\p\A\Bin\Win64_x64.
						foreach (string productDir in Directory.GetDirectories(neurotechRootPath))
						{
							string[] buildPlaforms = new[] { @"Win64_x64", @"Win32_x86" };
							foreach (string buildPlaform in buildPlaforms)
							{
								string expectedLocation = Path.Combine(Path.Combine(Path.Combine(neurotechRootPath, productDir), @"Bin"), buildPlaform);
								if (Directory.Exists(expectedLocation) && (!Singleton<ProjectSettings>.Instance.ProductFolders.Contains(expectedLocation)))
								{
									Singleton<ProjectSettings>.Instance.ProductFolders.Add(expectedLocation);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// A failure, such as a folder that cannot be read, is only logged. Folders added
				// before it stay in the settings.
				Utilities.WriteToLog("Failed to search for Briradex products. Reason: {0}", ex);
			}
		}

		/// <summary>
		/// Returns true as soon as any existing service is running or start-pending. Stopped or
		/// paused services do not count.
		/// </summary>
		private static bool CheckIfServiceRunning()
		{
			bool result = false;
			NProtectionGovernor[] leftOvers = NProtectionGovernor.QueryExisting();
			foreach (NProtectionGovernor pg in leftOvers)
			{
				ServiceStatus status = pg.GetStatus();
				if (status == ServiceStatus.ServiceRunning || status == ServiceStatus.ServiceStartPending)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Disabling stops every existing service. Enabling stops and removes obsolete ones, starts
		/// the others, or registers a new service for pg.exe in the application folder when none
		/// exist.
		/// </summary>
		private void TogglePg(bool enabled)
		{
			NProtectionGovernor[] leftOvers = NProtectionGovernor.QueryExisting();
			if (!enabled)
			{
				try
				{
					// One Stop that throws ends the loop, so the services after it keep their
					// state.
					foreach (NProtectionGovernor pg in leftOvers)
					{
						pg.Stop();
					}
				}
				catch (Exception exc)
				{
					Utilities.ShowError(string.Format("Failed to stop Briradex activation service.{0}Reason: {1}.", Environment.NewLine, exc.Message));
				}
			}
			else
			{
				try
				{
					if (leftOvers != null && leftOvers.Length > 0)
					{
						foreach (NProtectionGovernor pg in leftOvers)
						{
							if (pg.IsObsolete)
							{
								pg.Stop();
								pg.Remove();
							}
							else
							{
								pg.Start();
							}
						}
					}
					else
					{
						NProtectionGovernor pg = NProtectionGovernor.Create("Briradex", Path.Combine(Utilities.GetCurrentApplicationLocation(), "pg.exe"));
						pg.Start();
					}
				}
				catch (Exception exc)
				{
					Utilities.ShowError(string.Format("Failed to install Briradex activation service.{0}Reason: {1}.", Environment.NewLine, exc.Message));
				}
			}
			// Runs after either branch, even after an error, so the status panel shows the state
			// the services actually reached.
			BusyForm.RunLongTask("Updating activation service information ...", bwPgUpdater_DoWork);
		}

		/// <summary>
		/// Matches on LicenseName with case-sensitive string equality. The list stays locked for
		/// the whole scan.
		/// </summary>
		private bool CheckIfLicenseExists(NLicense lic)
		{
			NLicenseList products = LockProductList();
			try
			{
				foreach (NLicense productLicense in products)
				{
					if (productLicense.LicenseName.Equals(lic.LicenseName))
					{
						return true;
					}
				}
				return false;
			}
			finally
			{
				UnlockProductList();
			}
		}

		/// <summary>
		/// Adds one license file. A file from outside the application folder is first saved into
		/// that folder under its license name. The license is then validated in a busy dialog and
		/// appended only if validation raised no error.
		/// </summary>
		internal void AddInternal(string initialFileName)
		{
			string path = Utilities.GetCurrentApplicationLocation();

			NLicense lic = NLicense.CreateLicense(initialFileName);
			// The separator is appended so the folder compares equal to the application location,
			// which ends with one.
			string dir = Path.GetDirectoryName(lic.Path) + Path.DirectorySeparatorChar;
			saveFileDialog.Filter = string.Format(@"License files|*.{0}|All files|*.*", "lic");

			if (!dir.Equals(path))
			{
				// After each path the user picks, the name check runs again. Cancelling the save
				// dialog returns without adding anything.
				while (CheckIfLicenseExists(lic))
				{
					Utilities.ShowInformation(string.Format(@"License with such name already exists in application folder.{0}Please save it in this folder with another name.", Environment.NewLine));
					saveFileDialog.InitialDirectory = path;
					if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						lic.Path = saveFileDialog.FileName;
					}
					else
					{
						return;
					}
				}

				string filename = lic.LicenseName;
				if (!(Path.GetExtension(filename) == "lic"))
				{
					// ChangeExtension accepts the extension without a dot. So x.txt becomes x.lic,
					// and x.lic stays x.lic.
					filename = Path.ChangeExtension(filename, "lic");
				}
				lic.Save(Path.Combine(path, filename));
			}
			else
			{
				// A file already in the application folder is only checked for a duplicate name;
				// it is not copied.
				if (CheckIfLicenseExists(lic))
				{
					Utilities.ShowInformation("License already added to the list. Skipping...");
					return;
				}
			}

			RunWorkerCompletedEventArgs wcargs;
			try
			{
				// RefreshLicense_DoWork receives lic as its argument. A failure can come back in
				// Error or be thrown, and both paths stop before the list is touched.
				wcargs = BusyForm.RunLongTask("Checking license ...", RefreshLicense_DoWork, false, lic);
				if (wcargs.Error != null)
				{
					Utilities.ShowError(string.Format("{0}", wcargs.Error.Message));
					return;
				}
			}
			catch (Exception exc)
			{
				Utilities.ShowError(string.Format("{0}", exc.Message));
				return;
			}
			// The list changes only after validation succeeds.
			NLicenseList products = LockProductList();
			try
			{
				products.Add(lic);
			}
			finally
			{
				UnlockProductList();
			}
		}

		/// <summary>
		/// Runs before Shown, so the worker is not running yet. That is why licenses can be added
		/// to _productList here without taking the lock.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			SplashScreenForm splash = new SplashScreenForm();
			try
			{
				splash.Show();
				splash.Refresh();

				try
				{
					Singleton<ProjectSettings>.Instance.Load();
				}
				catch (Exception ex)
				{
					Utilities.ShowError("Failed to load settings. Reason: " + ex.Message);
					// On this early return the license list stays empty, and PgdFile and
					// CurrentLicensing are not set. The finally still hides the splash.
					return;
				}

				CheckDirectories();
				splash.Refresh();

				NDistributorList distributorList = NDistributorList.Instance;
				splash.Refresh();

				try
				{
					// An exception from one license ends the loop. Licenses added before it stay
					// in the list.
					string[] licenses = ProjectSettings.LoadLicensesFromStandardFolder();
					foreach (string license in licenses)
					{
						NLicense l = NLicense.CreateLicense(license);
						_productList.Add(l);
						l.UpdateInfo();
					}
				}
				catch (Exception ex)
				{
					Utilities.ShowError(string.Format("Failed to initialize license list. Reason: {0}", ex.Message));
				}
				pvMain.ProductListOwner = this;

				splash.Refresh();

				// config file should be in the same location
				PgdFile = new NPgd(Path.Combine(Utilities.GetCurrentApplicationLocation(), "pgd.conf"));
				try
				{
					// ReadPgFile returning null and ReadPgFile throwing both fall back to
					// NPgdSingle.
					CurrentLicensing = PgdFile.ReadPgFile() ?? new NPgdSingle();
				}
				catch
				{
					CurrentLicensing = new NPgdSingle();
				}
				splash.Refresh();

				base.Show();
			}
			finally
			{
				// Runs on every exit path, including the settings failure above.
				splash.Hide();
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);

			try
			{
				// A failure to save is logged, not shown, because the window is already closed.
				PgdFile.SavePgFile(CurrentLicensing);
			}
			catch (Exception ex)
			{
				Utilities.WriteToLog("Failed to save pgd.conf. Reason: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Cancelling the dialog leaves all settings unchanged.
		/// </summary>
		private void proxyForActivationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ConnectionSettingsForm frm = new ConnectionSettingsForm
			{
				ProxyEnabled = Singleton<ProjectSettings>.Instance.UseProxy,
				ProxyAddress = Singleton<ProjectSettings>.Instance.ProxyAddress,
				ProxyDomain = Singleton<ProjectSettings>.Instance.ProxyDomain,
				ProxyUsername = Singleton<ProjectSettings>.Instance.ProxyUsername,
				ProxyPassword = Singleton<ProjectSettings>.Instance.ProxyPassword,
			};

			if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;

			Singleton<ProjectSettings>.Instance.UseProxy = frm.ProxyEnabled;
			// Unticking the proxy only clears UseProxy; the stored address, domain and credentials
			// are kept.
			if (Singleton<ProjectSettings>.Instance.UseProxy)
			{
				Singleton<ProjectSettings>.Instance.ProxyAddress = frm.ProxyAddress;
				Singleton<ProjectSettings>.Instance.ProxyDomain = frm.ProxyDomain;
				Singleton<ProjectSettings>.Instance.ProxyUsername = frm.ProxyUsername;
				Singleton<ProjectSettings>.Instance.ProxyPassword = frm.ProxyPassword;
			}
			
			// Reset Connection so it would get new WebProxy filled:
			Connection.Instance.WebProxy = Singleton<ProjectSettings>.Instance.GetProxy;
		}

		/// <summary>
		/// Refused while any activation service is running or starting. Background refreshing is
		/// paused for the dialog's lifetime and resumed in the finally, even if the dialog throws.
		/// </summary>
		private void usingDongleVLMToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (CheckIfServiceRunning())
				{
					Utilities.ShowInformation("Briradex activation service is running. Please stop it to continue.");
					return;
				}

				using (DongleActivationForm frm = new DongleActivationForm(this))
				{
					SuspendBackgroundRefreshing();
					try
					{
						frm.ShowDialog();
					}
					finally
					{
						ResumeBackgroundRefreshing();
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError("Failed to open Dongle VLM option. Reason: {0}", ex.Message);
				Utilities.WriteToLog("Failed to open Dongle VLM option. Reason: {0}", ex);
			}
		}

		/// <summary>
		/// Follows the same service check and suspend/resume bracket as the Dongle (VLM) handler.
		/// </summary>
		private void dongleVLMServerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (CheckIfServiceRunning())
				{
					Utilities.ShowInformation("Briradex activation service is running. Please stop it to continue.");
					return;
				}

				using (DongleServerActivationForm frm = new DongleServerActivationForm(this))
				{
					SuspendBackgroundRefreshing();
					try
					{
						frm.ShowDialog();
					}
					finally
					{
						ResumeBackgroundRefreshing();
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError("Failed to open Dongle VLM option. Reason: {0}", ex.Message);
				Utilities.WriteToLog("Failed to open Dongle VLM option. Reason: {0}", ex);
			}
		}

		/// <summary>
		/// Unlike the dongle and server handlers, this one has no running-service check and no
		/// catch, so exceptions propagate to the caller.
		/// </summary>
		private void dongleVLMClientToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (DongleGatewayActivationForm frm = new DongleGatewayActivationForm(this))
			{
				SuspendBackgroundRefreshing();
				try
				{
					frm.ShowDialog();
				}
				finally
				{
					ResumeBackgroundRefreshing();
				}
			}
		}

		private void serialToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (SingleComputerLicenseActivationForm frm = new SingleComputerLicenseActivationForm(this))
			{
				SuspendBackgroundRefreshing();
				try
				{
					frm.ShowDialog();
				}
				finally
				{
					ResumeBackgroundRefreshing();
				}
			}
		}

		private void btnStartStop_Click(object sender, EventArgs e)
		{
			// The button shows Stop while a service runs, as set by UpdatePgsInfo. In that case
			// enabled is true and TogglePg(false) stops the service; otherwise TogglePg(true)
			// starts one.
			bool enabled = btnStartStop.ImageIndex == imageList.Images.IndexOfKey("Stop.png");
			try
			{
				// The button is disabled during the synchronous toggle so a second click cannot
				// start another toggle. It is re-enabled in the finally.
				btnStartStop.Enabled = false;
				TogglePg(!enabled);
			}
			finally
			{
				btnStartStop.Enabled = true;
			}
		}

		/// <summary>
		/// Marshals to the view's thread when needed, so it is callable from either side.
		/// </summary>
		private void RefreshMainMenu()
		{
			if (pvMain.InvokeRequired)
			{
				pvMain.Invoke(new MethodInvoker(RefreshMainMenu));
				return;
			}
			pvMain.RefreshLicenseList();
		}

		private void MainForm_Shown(object sender, EventArgs e)
		{
			// Starts the refresh loop only once the window is on screen, after Load has filled the
			// list.
			bwDongleEnumerator.RunWorkerAsync();
		}

		private void generateDiagnosticsInformationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (DiagnosticsForm frm = new DiagnosticsForm())
			{
				SuspendBackgroundRefreshing();
				try
				{
					frm.ShowDialog();
				}
				finally
				{
					ResumeBackgroundRefreshing();
				}
			}
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancels the loop and waits for it to end before the form goes away, so no later
			// Invoke targets a closed window.
			SuspendBackgroundRefreshing();
		}

		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview lets the form see the keys first. With Shift held the combination differs
			// from Ctrl+D, so the Dongle (VLM) menu shortcut does not fire.
			if (e.Shift && e.Control && e.KeyCode == Keys.D && !_deactivationWindowLaunched)
			{
				e.Handled = true;
				try
				{
					_deactivationWindowLaunched = true;
					using (DeactivationForm frm = new DeactivationForm())
					{
						frm.Owner = this;
						frm.ShowDialog();
					}
				}
				catch (Exception exc)
				{
					Utilities.ShowError(string.Format("Failed to launch deactivation form. Reason: {0}", exc.Message));
				}
				finally
				{
					_deactivationWindowLaunched = false;
				}
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			SuspendBackgroundRefreshing();
			try
			{
				try
				{
					openFileDialog.InitialDirectory = Utilities.GetCurrentApplicationLocation();
					if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Files are added in the order selected. An exception in one skips the
						// rest and goes to the catch below.
						foreach (string filename in openFileDialog.FileNames)
						{
							AddInternal(filename);
						}
					}
					RefreshMainMenu();
				}
				catch (Exception exc)
				{
					Utilities.ShowError(string.Format("Failed to add license to list. Reason: {0}", exc.Message));
					Utilities.WriteToLog("Failed to add licenses to list. Reason: {0}", exc);
				}
			}
			finally
			{
				ResumeBackgroundRefreshing();
			}
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			SuspendBackgroundRefreshing();
			try
			{
				try
				{
					RefreshMainMenu();
				}
				catch (Exception exc)
				{
					Utilities.ShowError(string.Format("{0}", exc.Message));
					return;
				}
			}
			finally
			{
				ResumeBackgroundRefreshing();
			}
		}

		/// <summary>
		/// Holds the list lock through the confirmation and the deletions. RefreshMainMenu in the
		/// finally runs while the lock is still held, which the mutex allows on the owning thread.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			SuspendBackgroundRefreshing();
			try
			{
				try
				{
					NLicenseList products = LockProductList();

					if (pvMain.Tree.NodesSelection.Count > 0)
					{
						List<Node> nodesToRemove = new List<Node>();
						StringBuilder sb = new StringBuilder();
						for (int i = 0; i < pvMain.Tree.NodesSelection.Count; i++)
						{
							Node n = pvMain.Tree.NodesSelection[i];
							// Root nodes group licenses and carry no file, so they are never
							// deleted directly.
							if (n.Parent == null)
							{
								// root node
								continue;
							}
							NLicense l = n.Tag as NLicense;
							if (l != null)
							{
								nodesToRemove.Add(n);
								sb.AppendLine(string.Format("- {0}", l.Path));
							}
						}
						// Asked even when only root nodes were selected, in which case the listed
						// paths are empty.
						if (Utilities.ShowQuestion("Are you sure you want to delete these licenses:\r\n{0}?", sb.ToString()))
						{
							foreach (Node n in nodesToRemove)
							{
								Node parent = n.Parent;
								NLicense l = n.Tag as NLicense;
								if (l != null)
								{
									products.Remove(l);
									// The file is deleted after the license leaves the list. If
									// the deletion throws, the remaining nodes are left untouched.
									File.Delete(l.Path);
								}
								parent.Nodes.Remove(n);
								// A group left with no licenses is removed from the tree as well.
								if (parent.Nodes.Count == 0)
								{
									pvMain.Tree.Nodes.Remove(parent);
								}
							}
						}
					}
				}
				catch (Exception exc)
				{
					Utilities.ShowError("Failed to remove one or more licenses from the list. Reason: {0}", exc.Message);
					Utilities.WriteToLog("Failed to remove one or more licenses from the list. Reason: {0}", exc);
				}
			}
			finally
			{
				RefreshMainMenu();
				UnlockProductList();
				ResumeBackgroundRefreshing();
			}
		}

		private void DoSuspendBackgroundRefreshing(object sender, DoWorkEventArgs e)
		{
			// Invoke, because no other way to make application not reponding:
			if (InvokeRequired)
			{
				// The busy task runs this off the UI thread, so it re-enters on the UI thread.
				// DoEvents keeps messages flowing while waiting, which lets the worker's own
				// Invoke calls complete so it can reach its cancellation check.
				Invoke(new DoWorkEventHandler(DoSuspendBackgroundRefreshing), sender, e);
				return;
			}
			while (bwDongleEnumerator.IsBusy)
			{
				System.Windows.Forms.Application.DoEvents();
			}
		}

		private void SuspendBackgroundRefreshing()
		{
			// Cancellation is checked only at the loop top and before each countdown second, so a
			// scan already in progress is finished first.
			if (bwDongleEnumerator.IsBusy)
			{
				bwDongleEnumerator.CancelAsync();
				Neurotec.Gui.BusyForm.RunLongTask("Working ...", DoSuspendBackgroundRefreshing);
			}
			// It may have set proper text now:
			UpdateStatusMessage("Ready");
		}

		private void ResumeBackgroundRefreshing()
		{
			// Starts a new worker run only when none is running, so repeated Resume calls are
			// harmless.
			if (!bwDongleEnumerator.IsBusy)
			{
				bwDongleEnumerator.RunWorkerAsync();
				UpdateStatusMessage("Refreshing ... ");
			}
		}

		private void bwPgUpdater_DoWork(object sender, DoWorkEventArgs e)
		{
			// Gives the service a short head start before polling.
			Thread.Sleep(500);

			NProtectionGovernor[] leftOvers = NProtectionGovernor.QueryExisting();
			if (leftOvers.Length != 0)
			{
				foreach (NProtectionGovernor pg in leftOvers)
				{
					ServiceStatus status;
					// Polls each service, without sleeping, until its status is paused, running or
					// stopped. A service stuck in a pending state keeps this loop spinning.
					do
					{
						status = pg.GetStatus();
					} while (status != ServiceStatus.ServicePaused && status != ServiceStatus.ServiceRunning && status != ServiceStatus.ServiceStopped);
				}
			}

			bool isPgRunning;
			string pgInfo = Diagnostics.GetRunningPgsInfo(out isPgRunning);
			UpdatePgsInfo(pgInfo, isPgRunning);
		}

		private void bwDongleEnumerator_DoWork(object sender, DoWorkEventArgs e)
		{
			while (!bwDongleEnumerator.CancellationPending)
			{
				lock (_updateLock)
				{
					UpdateStatusMessage("Refreshing ... ");

					bool isPgRunning;
					string pgInfo = Diagnostics.GetRunningPgsInfo(out isPgRunning);
					UpdatePgsInfo(pgInfo, isPgRunning);

					NLicenseList products = LockProductList();
					try
					{
						foreach (NLicense l in products)
						{
							// Only licenses flagged as needing an update are refreshed. A license
							// is saved back only when UpdateInfo reports a change.
							if (l.IsUpdateRequired)
							{
								if (l.UpdateInfo())
								{
									l.Save();
								}
							}
						}
					}
					finally
					{
						UnlockProductList();
					}

					NDongleList dongles = NDongleList.GetAttachedDongles();
					Dictionary<string, NDongleLicenseList> newDonglesList = new Dictionary<string, NDongleLicenseList>();
					// The key is built from DistributorId alone, so two dongles with the same id
					// make Add throw. That dongle, or one whose licenses cannot be read, is left
					// out of this round, and the scan goes on with the next.
					foreach (NLicManDongle dongle in dongles)
					{
						try
						{
							// The key comes from DistributorId alone. Two dongles with the same id
							// would make Add throw.
							newDonglesList.Add(string.Format("Dongle (Id: {0})", dongle.DistributorId), NDongleLicenseList.GetLicenses(dongle));
						}
						catch
						{
							continue;
						}
					}
					// Replaces the view's whole dongle map each round, so dongles that were
					// unplugged disappear from it.
					UpdateDongleList(newDonglesList);

					// In steps to 1 second for maximum 20 times:
					for (int i = 20; i > 0; i--)
					{
						if (bwDongleEnumerator.CancellationPending)
						{
							break;
						}
						UpdateStatusMessage(string.Format("Refreshing in {0} seconds", i));
						Thread.Sleep(1000);
					}
				}
			}
		}

		/// <summary>
		/// The signature used to re-invoke UpdateDongleList on the UI thread.
		/// </summary>
		private delegate void UpdateDongleListHandler(Dictionary<string, NDongleLicenseList> dongleList);

		private void UpdateDongleList(Dictionary<string, NDongleLicenseList> dongleList)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new UpdateDongleListHandler(UpdateDongleList), dongleList);
				return;
			}
			pvMain.DongleList = dongleList;
		}

		private delegate void UpdateStatusMessageHandler(string msg);

		private void UpdateStatusMessage(string msg)
		{
			if (this.InvokeRequired)
			{
				// Invoke is synchronous, so the worker waits until the label has been updated.
				this.Invoke(new UpdateStatusMessageHandler(UpdateStatusMessage), msg);
				return;
			}
			tslblStatus.Text = msg;
		}

		private delegate void UpdatePgsInfoHandler(string msg, bool isPgRunning);
		/// <summary>
		/// Replaces the panel text, then colours known phrases inside it, so the text must be set
		/// before any DoBold call.
		/// </summary>
		private void UpdatePgsInfo(string pgsInfo, bool isPgRunning)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new UpdatePgsInfoHandler(UpdatePgsInfo), pgsInfo, isPgRunning);
				return;
			}

			//  Write the info to tb.
			tbPgsInfo.Clear();
			// The not-running text contains the two headings that the DoBold calls after this
			// branch colour in both cases.
			if (!isPgRunning)
			{
				tbPgsInfo.Text = string.Format("Running activation services:{0}No activation services are running!{1}", Environment.NewLine, Environment.NewLine);
			}
			else
			{
				tbPgsInfo.Text = pgsInfo;
				//  Do Bold the header:
				Diagnostics.DoBold(tbPgsInfo, "Configuration file (pgd.conf):", Color.Black);
				Diagnostics.DoBold(tbPgsInfo, "Activation service log file (pgd.log):", Color.Black);

				// Error messages:
				Diagnostics.DoBold(tbPgsInfo, "Error retrieving data.", Color.Red);

				// OK messages:
				Diagnostics.DoBold(tbPgsInfo, "Briradex Activation Service (PC)", Color.Green);

				// Bad messages:
				Diagnostics.DoBold(tbPgsInfo, "Briradex Activation Service (OLD)", Color.Red);
				Diagnostics.DoBold(tbPgsInfo, "Briradex Activation Service (Trial)", Color.Red);

				// Warning messages:
				Diagnostics.DoBold(tbPgsInfo, "PG started.", Color.Green);
				Diagnostics.DoBold(tbPgsInfo, "PG stopped", Color.Green);
				Diagnostics.DoBold(tbPgsInfo, "pgd.log file not found!", Color.Red);
			}
			Diagnostics.DoBold(tbPgsInfo, "Running activation services:", Color.Black);
			Diagnostics.DoBold(tbPgsInfo, "No activation services are running!", Color.Red);
			
			// The icon chosen here is what btnStartStop_Click reads back to decide its direction.
			if (isPgRunning)
			{
				lblPgIsRunning.ForeColor = Color.Black;
				lblPgIsRunning.Text = "Running";
				btnStartStop.ImageIndex = imageList.Images.IndexOfKey("Stop.png");
				toolTip.SetToolTip(btnStartStop, "Stop the running activation service.");
				pbPgIsRunning.Image = Resources.Ok16;
			}
			else
			{
				lblPgIsRunning.ForeColor = Color.Red;
				lblPgIsRunning.Text = "Not running!";
				btnStartStop.ImageIndex = imageList.Images.IndexOfKey("Run.png");
				toolTip.SetToolTip(btnStartStop, "Start the activation service.");
				pbPgIsRunning.Image = Resources.Bad16;
			}
		}

		private void pvMain_DragEnter(object sender, DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				return;
			}
			string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (files == null)
			{
				return;
			}
			// Every file overwrites the effect, so only the last one decides. Dropping a.lic
			// followed by b.txt gives None.
			foreach (string fl in files)
			{
				e.Effect = fl.ToLower().EndsWith(".lic") ? DragDropEffects.Copy : DragDropEffects.None;
			}
		}

		private void pvMain_DragDrop(object sender, DragEventArgs e)
		{
			string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (files == null)
			{
				return;
			}

			SuspendBackgroundRefreshing();
			try
			{
				// Every dropped file goes through AddInternal, whatever its extension, once
				// DragEnter has allowed the copy.
				foreach (string file in files)
				{
					AddInternal(file);
				}
				RefreshMainMenu();
			}
			finally
			{
				ResumeBackgroundRefreshing();
			}
		}

		/// <summary>
		/// Runs inside the busy dialog for AddInternal. It saves the license if UpdateInfo changed
		/// it, then checks validity. An exception here is what makes AddInternal reject the
		/// license.
		/// </summary>
		private void RefreshLicense_DoWork(object sender, DoWorkEventArgs e)
		{
			NLicense license = (NLicense)e.Argument;
			if (license.UpdateInfo())
			{
				license.Save();
			}
			license.CheckIsValid();
		}
		#endregion
	}
}
