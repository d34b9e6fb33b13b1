/*
 * Shows the dongles attached to the PC in a combo box and, for the selected one, its licenses in a
 * list view. Dongle enumeration and license loading run as DoWork handlers through
 * BusyForm.RunLongTask, and they pass results back through the shared volatile fields, which the
 * UI thread reads once the task returns. _currentIndex links the combo selection to the license
 * loader. Activating the page resets the selection and rebuilds the list, and pressing Next
 * enumerates again and cancels the move when no dongle is found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Neurotec.Gui;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages
{
	public partial class EnumerateDonglePage : Wizard.UI.InternalWizardPage
	{
		public EnumerateDonglePage()
		{
			InitializeComponent();
		}

		private volatile NDongleList _dongleList;
		private volatile NDongleLicenseList _licenseList;
		/// <summary>
		/// -1 means no dongle is selected, and the license loader then does nothing.
		/// </summary>
		private volatile int _currentIndex = -1;

		/// <summary>
		/// Replaces _dongleList with a fresh enumeration and pulls _currentIndex back when the list
		/// has shrunk.
		/// </summary>
		private void bwDongleLoader_DoWork(object sender, DoWorkEventArgs e)
		{
			_dongleList = NDongleList.GetAttachedDongles();

			// prevent possible index out of range exception
			if (_currentIndex > _dongleList.Count)
			{
				_currentIndex = _dongleList.Count - 1;
			}
		}

		/// <summary>
		/// When no dongle is selected, _licenseList keeps whatever the last load left in it.
		/// </summary>
		private void bwDongleLicenseLoader_DoWork(object sender, DoWorkEventArgs e)
		{
			var bgWorker = sender as BackgroundWorker;
			if (_currentIndex > -1)
			{
				_licenseList = NDongleLicenseList.GetLicenses(_dongleList[_currentIndex], bgWorker);
			}
		}

		/// <summary>
		/// Rebuilds the combo from a new enumeration and tries to restore the previous selection.
		/// Controls stay disabled while the search runs.
		/// </summary>
		private void RefreshDongleList()
		{
			lvDongle.BeginUpdate();
			lvDongle.Items.Clear();
			lvDongle.EndUpdate();
			// Read before the items are cleared, since clearing them resets SelectedIndex to -1.
			_currentIndex = cbConnectedDongles.SelectedIndex;
			cbConnectedDongles.Enabled = false;
			btnRefresh.Enabled = false;
			cbConnectedDongles.BeginUpdate();
			cbConnectedDongles.Items.Clear();
			cbConnectedDongles.EndUpdate();
			if (_dongleList != null)
			{
				_dongleList.Dispose();
			}
			try
			{
				// Failures inside the worker come back in result.Error, and failures of the call
				// itself land in the catch below; both show the same message.
				var result = BusyForm.RunLongTask("Searching for connected dongles...", bwDongleLoader_DoWork);
				if (result.Error != null)
				{
					Utilities.ShowError(string.Format("Failed to access the dongle.{0}Reason: {1}.", Environment.NewLine, result.Error.Message));
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(string.Format("Failed to access the dongle.{0}Reason: {1}.", Environment.NewLine, ex.Message));
			}
			cbConnectedDongles.BeginUpdate();
			if (_dongleList != null)
			{
				for (var i = 0; i < _dongleList.Count; i++)
				{
					var s = string.Empty;
					// Tries up to five times to read the dongle's text and stops at the first
					// success. If all five fail, the last exception message becomes the combo
					// entry.
					for (var r = 0; r < 5; r++)
					{
						try
						{
							s = _dongleList[i].ToString();
						}
						catch (Exception ex)
						{
							s = ex.Message;
							continue;
						}
						break;
					}
					cbConnectedDongles.Items.Add(s);
				}
			}
			cbConnectedDongles.EndUpdate();

			if (_dongleList != null)
			{
				// For example, a saved index of 2 with one dongle now attached becomes 0.
				if ((_currentIndex >= _dongleList.Count) || (_currentIndex < 0))
				{
					if (_dongleList.Count > 0)
					{
						_currentIndex = 0;
					}
				}
				if (_dongleList.Count != 0)
				{
					cbConnectedDongles.Enabled = true;
					lblStatus.ForeColor = System.Drawing.Color.Green;
					lblStatus.Text = "Connected!";
					SetWizardButtons(Wizard.UI.WizardButtons.Back | Wizard.UI.WizardButtons.Next);
				}
				else
				{
					lblStatus.ForeColor = System.Drawing.Color.Red;
					lblStatus.Text = "Disconnected!";
					_currentIndex = -1;
					SetWizardButtons(Wizard.UI.WizardButtons.Back);
				}
			}
			// Setting SelectedIndex raises cbConnectedDongles_SelectedIndexChanged, which loads
			// the licenses. With -1 and an empty combo, the test 0 > -1 passes and the selection
			// is cleared.
			if (cbConnectedDongles.Items.Count > _currentIndex)
			{
				cbConnectedDongles.SelectedIndex = _currentIndex;
			}
			btnRefresh.Enabled = true;
		}

		/// <summary>
		/// Only licenses with a positive count get a row. The row's Tag holds the license name and
		/// its second column shows the count.
		/// </summary>
		private void FillLicenseList(NDongleLicenseList licenses)
		{
			lvDongle.BeginUpdate();
			lvDongle.Items.Clear();
			foreach (KeyValuePair<NLicenseName, Int32> keyValuePair in licenses)
			{
				if (keyValuePair.Value > 0)
				{
					var item = lvDongle.Items.Add(keyValuePair.Key.LongName);
					item.Tag = keyValuePair.Key;
					item.SubItems.Add(string.Format("{0}", keyValuePair.Value));
				}
			}
			lvDongle.EndUpdate();
		}

		private void cbConnectedDongles_SelectedIndexChanged(object sender, EventArgs e)
		{
			var selIndex = _currentIndex = cbConnectedDongles.SelectedIndex;
			try
			{
				var result = BusyForm.RunLongTask("Updating license list...", bwDongleLicenseLoader_DoWork, true);
				if (result.Error != null)
				{
					Utilities.ShowError(string.Format("Failed to access the dongle.{0}Reason: {1}.", Environment.NewLine, result.Error.Message));
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(string.Format("Failed to access the dongle.{0}Reason: {1}.", Environment.NewLine, ex.Message));
			}
			try
			{
				// On -1 the list is left alone, because _licenseList may still belong to an
				// earlier dongle.
				if (selIndex > -1)
				{
					FillLicenseList(_licenseList);
				}
			}
			catch (Exception)
			{
				Utilities.ShowError("Failed to update license list. Please retry ...");
			}
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			RefreshDongleList();
		}

		/// <summary>
		/// Next stays disabled until RefreshDongleList finds a dongle. Resetting the index makes
		/// the first dongle the default selection.
		/// </summary>
		private void EnumerateDonglePage_SetActive(object sender, CancelEventArgs e)
		{
			SetWizardButtons(Wizard.UI.WizardButtons.Back);
			_currentIndex = -1;
			if (_dongleList != null)
			{
				_dongleList.Dispose();
			}
			RefreshDongleList();
		}

		/// <summary>
		/// Enumerates again before leaving, so that a dongle removed after the page was shown stops
		/// the wizard here.
		/// </summary>
		private void EnumerateDonglePage_WizardNext(object sender, Wizard.UI.WizardPageEventArgs e)
		{
			if (_dongleList != null)
			{
				_dongleList.Dispose();
			}
			try
			{
				var result = BusyForm.RunLongTask("Searching for connected dongles...", bwDongleLoader_DoWork);
				if (result.Error != null)
				{
					Utilities.ShowError(string.Format("Failed to access the dongle.{0}Reason: {1}.", Environment.NewLine, result.Error.Message));
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(string.Format("Failed to access the dongle.{0}Reason: {1}.", Environment.NewLine, ex.Message));
			}
			// With no dongles, the page resets to its disconnected state, tells the user, and sets
			// e.Cancel to keep the wizard on this page.
			if ((_dongleList != null) && (_dongleList.Count <= 0))
			{
				lvDongle.BeginUpdate();
				lvDongle.Items.Clear();
				lvDongle.EndUpdate();
				_currentIndex = cbConnectedDongles.SelectedIndex;
				cbConnectedDongles.Enabled = false;
				btnRefresh.Enabled = false;
				cbConnectedDongles.BeginUpdate();
				cbConnectedDongles.Items.Clear();
				cbConnectedDongles.EndUpdate();
				cbConnectedDongles.BeginUpdate();
				for (var i = 0; i < _dongleList.Count; i++)
				{
					cbConnectedDongles.Items.Add(_dongleList[i].ToString());
				}
				cbConnectedDongles.EndUpdate();
				if ((_currentIndex >= _dongleList.Count) || (_currentIndex < 0))
				{
					if (_dongleList.Count > 0)
					{
						_currentIndex = 0;
					}
				}
				if (_dongleList.Count != 0)
				{
					cbConnectedDongles.Enabled = true;
					lblStatus.ForeColor = System.Drawing.Color.Green;
					lblStatus.Text = "Connected!";
					SetWizardButtons(Wizard.UI.WizardButtons.Back | Wizard.UI.WizardButtons.Next);
				}
				else
				{
					lblStatus.ForeColor = System.Drawing.Color.Red;
					lblStatus.Text = "Disconnected!";
					_currentIndex = -1;
					SetWizardButtons(Wizard.UI.WizardButtons.Back);
				}
				cbConnectedDongles.SelectedIndex = _currentIndex;
				btnRefresh.Enabled = true;
				Utilities.ShowInformation("No dongles connected. Please insert a dongle to continue.");
				e.Cancel = true;
			}
			else
			{
				// Moving on clears the selection and releases the list. SetActive enumerates again
				// on return.
				_currentIndex = -1;
				if (_dongleList != null)
				{
					_dongleList.Dispose();			
				}
			}
		}
	}
}
