/*
 * Runs the activation service installation as a wizard page: a button starts a background worker
 * that saves the licensing configuration, stops and removes each existing protection governor
 * service, installs a new one pointing at pg.exe in the application folder, and starts it. Each
 * stage drives one status item by index 0 to 4, with updates marshalled to the UI thread through
 * ChangeStatus and ChangeValue. A failing stage marks its own item and some following items as
 * failed, then rethrows so RunWorkerCompleted reports the error. Wizard cancel pauses the worker
 * through a shared event while the user is asked, then requests cancellation and waits for the
 * worker to stop.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet.Misc.Entities;
using Neurotec.Gui;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages
{
	public partial class LaunchServicePage : Wizard.UI.InternalWizardPage
	{
		#region Private fields

		private readonly MainForm _form;
		private readonly NPgdLicensingType _licensingTypeToChange;
		/// <summary>
		/// Starts signalled so worker checkpoints pass straight through; QueryCancel resets it
		/// while the confirmation dialog is open, so the worker halts at its next checkpoint
		/// instead of moving on to the next stage.
		/// </summary>
		private readonly System.Threading.ManualResetEvent _event = new System.Threading.ManualResetEvent(true);

		#endregion

		#region Public constructor

		public LaunchServicePage()
		{
			InitializeComponent();
		}

		public LaunchServicePage(MainForm form, NPgdLicensingType licTypeToChange)
			: this()
		{
			_form = form;
			_licensingTypeToChange = licTypeToChange;
		}

		#endregion

		#region Private functions

		/// <summary>
		/// Checkpoint between stages: it blocks while the event is reset, and on a pending
		/// cancellation it sets e.Cancel so the completion handler sees Cancelled rather than
		/// success.
		/// </summary>
		private bool BwIsCanceled(DoWorkEventArgs e)
		{
			_event.WaitOne();
			if (bwMain.CancellationPending)
			{
				e.Cancel = true;
				return true;
			}
			return false;
		}

		#endregion

		#region Private delegates

		private delegate void MethodInvokeStatus(StatusItem item, StatusItem.CurrentStatus status);
		private delegate void MethodInvokeValue(StatusItem item, short value);

		#endregion

		#region Private methods

		/// <summary>
		/// Invoke is synchronous, so the worker waits until the UI thread has applied the status
		/// before it continues.
		/// </summary>
		private void ChangeStatus(StatusItem item, StatusItem.CurrentStatus status)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvokeStatus(ChangeStatus), item, status);
				return;
			}

			item.Status = status;
		}

		private void ChangeValue(StatusItem item, short value)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvokeValue(ChangeValue), item, value);
				return;
			}

			// Values at or above Maximum (100) are dropped, so the last loop step leaves the bar
			// at its previous value and the Complete status marks the end instead.
			if (value < item.Maximum)
			{
				item.Value = value;
			}
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Only Back is offered on entry; Finish is enabled only after a successful install.
		/// </summary>
		private void LaunchService_SetActive(object sender, CancelEventArgs e)
		{
			SetWizardButtons(Wizard.UI.WizardButtons.Back);
		}

		private void LaunchService_WizardNext(object sender, Wizard.UI.WizardPageEventArgs e)
		{
		}

		/// <summary>
		/// Disabling the button and every wizard button keeps the worker from being started again
		/// while it is busy; RunWorkerCompleted restores them.
		/// </summary>
		private void btnInstallService_Click(object sender, EventArgs e)
		{
			btnInstallService.Enabled = false;
			SetWizardButtons(Wizard.UI.WizardButtons.None);
			bwMain.RunWorkerAsync();
		}

		private void LaunchServicePage_QueryCancel(object sender, CancelEventArgs e)
		{
			// With no worker running, the wizard's cancel goes ahead unchanged.
			if (!bwMain.IsBusy) return;
			_event.Reset();
			bool result = Utilities.ShowQuestion("Are you sure you want to cancel the intallation of the activation service?");
			_event.Set();
			if (result)
			{
				bwMain.CancelAsync();
				// CancelAsync only sets a flag that the worker sees at its next checkpoint, which
				// can come after a 2-second sleep or a service call, so the page waits here for
				// it.
				BusyForm.RunLongTask("Stopping installation ...", DoSuspendWorker);
				Utilities.WriteToLog("Activation service installation canceled.");
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Spins on the UI thread with DoEvents so the worker's Invoke calls and its completion
		/// callback can still be processed; without pumping, a worker blocked in Invoke would keep
		/// IsBusy true.
		/// </summary>
		private void DoSuspendWorker(object sender, DoWorkEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new DoWorkEventHandler(DoSuspendWorker), sender, e);
				return;
			}

			while (bwMain.IsBusy)
			{
				Application.DoEvents();
			}
		}

		#endregion

		#region bwMain

		private void bwMain_DoWork(object sender, DoWorkEventArgs e)
		{
			if (BwIsCanceled(e)) return;

			ChangeStatus(slStatus.Items[0], StatusItem.CurrentStatus.Running);
			// Saving needs the main form, its PgdFile and a current licensing type; if any is
			// missing, the run fails before any service is touched.
			if (_form != null && _form.PgdFile != null && MainForm.CurrentLicensing != null)
			{
				try
				{
					// A licensing type given to the constructor overwrites the static
					// MainForm.CurrentLicensing before it is saved.
					if (_licensingTypeToChange != null)
					{
						MainForm.CurrentLicensing = _licensingTypeToChange;
					}
					_form.PgdFile.SavePgFile(MainForm.CurrentLicensing);
					ChangeStatus(slStatus.Items[0], StatusItem.CurrentStatus.Complete);
				}
				catch (System.Exception)
				{
					ChangeStatus(slStatus.Items[0], StatusItem.CurrentStatus.Failed);
					ChangeStatus(slStatus.Items[1], StatusItem.CurrentStatus.Failed);
					ChangeStatus(slStatus.Items[2], StatusItem.CurrentStatus.Failed);
					ChangeStatus(slStatus.Items[3], StatusItem.CurrentStatus.Failed);
					throw;
				}
			}
			else
			{
				ChangeStatus(slStatus.Items[0], StatusItem.CurrentStatus.Failed);
				throw new InvalidOperationException("The activation service configuration could not be saved");
			}

			if (BwIsCanceled(e)) return;
			// Queried once; the same array is used for both the stop and the remove stages.
			NProtectionGovernor[] nPgs = NProtectionGovernor.QueryExisting();
			ChangeStatus(slStatus.Items[1], StatusItem.CurrentStatus.Running);
			// With no existing governors, the stop and remove stages are marked Complete without
			// doing any work.
			if (nPgs.Length > 0)
			{
				try
				{
					for (int i = 0; i < nPgs.Length; i++)
					{
						nPgs[i].Stop();
						// Progress is the share of governors handled so far: with 2 services the
						// values are 50, then 100.
						ChangeValue(slStatus.Items[1], (short)((i + 1) * (100 / (float)nPgs.Length)));
					}
				}
				catch (System.Exception)
				{
					ChangeStatus(slStatus.Items[1], StatusItem.CurrentStatus.Failed);
					ChangeStatus(slStatus.Items[2], StatusItem.CurrentStatus.Failed);
					ChangeStatus(slStatus.Items[3], StatusItem.CurrentStatus.Failed);
					ChangeStatus(slStatus.Items[4], StatusItem.CurrentStatus.Failed);
					throw;
				}
			}
			ChangeStatus(slStatus.Items[1], StatusItem.CurrentStatus.Complete);

			if (BwIsCanceled(e)) return;
			// Fixed pauses separate the stages, and cancellation is checked on both sides of each
			// pause.
			System.Threading.Thread.Sleep(2000);
			if (BwIsCanceled(e)) return;

			ChangeStatus(slStatus.Items[2], StatusItem.CurrentStatus.Running);
			if (nPgs.Length > 0)
			{
				try
				{
					for (int i = 0; i < nPgs.Length; i++)
					{
						nPgs[i].Remove();
						ChangeValue(slStatus.Items[2], (short)((i + 1) * (100 / (float)nPgs.Length)));
					}
				}
				catch (System.Exception)
				{
					ChangeStatus(slStatus.Items[2], StatusItem.CurrentStatus.Failed);
					ChangeStatus(slStatus.Items[3], StatusItem.CurrentStatus.Failed);
					ChangeStatus(slStatus.Items[4], StatusItem.CurrentStatus.Failed);
					throw;
				}
			}
			ChangeStatus(slStatus.Items[2], StatusItem.CurrentStatus.Complete);
			System.Threading.Thread.Sleep(2000);
			if (BwIsCanceled(e)) return;
			ChangeStatus(slStatus.Items[3], StatusItem.CurrentStatus.Running);
			System.Threading.Thread.Sleep(2000);
			// A fixed halfway mark shown before the call, since the install call itself reports no
			// progress.
			ChangeValue(slStatus.Items[3], 50);
			// Creates the new governor under a fixed name, pointing at pg.exe in the application's
			// directory.
			NProtectionGovernor nPg = NProtectionGovernor.Create("Briradex", Path.Combine(Utilities.GetCurrentApplicationLocation(), "pg.exe"));
			try
			{
				nPg.Install();
			}
			catch (System.Exception)
			{
				ChangeStatus(slStatus.Items[3], StatusItem.CurrentStatus.Failed);
				ChangeStatus(slStatus.Items[4], StatusItem.CurrentStatus.Failed);
				throw;
			}
			ChangeStatus(slStatus.Items[3], StatusItem.CurrentStatus.Complete);
			System.Threading.Thread.Sleep(2000);
			if (BwIsCanceled(e)) return;
			ChangeStatus(slStatus.Items[4], StatusItem.CurrentStatus.Running);
			System.Threading.Thread.Sleep(2000);
			ChangeValue(slStatus.Items[4], 50);
			try
			{
				nPg.Start();
			}
			catch (System.Exception)
			{
				ChangeStatus(slStatus.Items[4], StatusItem.CurrentStatus.Failed);
				throw;
			}
			ChangeStatus(slStatus.Items[4], StatusItem.CurrentStatus.Complete);
		}

		private void bwMain_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// On cancel or error, the install button and Back come back so the user can retry or
			// leave.
			if (e.Cancelled || e.Error != null)
			{
				btnInstallService.Enabled = true;
				SetWizardButtons(Wizard.UI.WizardButtons.Back);
				if (e.Error != null)
				{
					Utilities.ShowError(string.Format("Failed to install Briradex activation service.{0}Reason: {1}.", Environment.NewLine, e.Error.Message));
				}
			}
			else
			{
				// On success, Finish is enabled and Cancel disabled, leaving Finish as the only
				// way forward.
				lblPressHere.Font = new System.Drawing.Font(lblPressHere.Font, System.Drawing.FontStyle.Bold);
				lblPressHere.Text = "Installation is finished. Press \"Finish\" to continue...";
				SetWizardButtons(Wizard.UI.WizardButtons.Finish);
				EnableCancelButton(false);
				Utilities.WriteToLog("Activation service installation succeeded.");
			}
		}
		#endregion
	}
}
