using System.ComponentModel;
using System.Windows.Forms;


namespace Wizard.UI
{
	/// <summary>
	/// A page of a <see cref="WizardSheetForm"/>
	/// </summary>
	public class WizardPage : UserControl
	{
		/// <summary>
		/// Raised each time the page becomes the current page of the wizard
		/// </summary>
		public event CancelEventHandler SetActive;
		public event WizardPageEventHandler WizardNext;
		public event WizardPageEventHandler WizardBack;
		public event WizardPageEventHandler WizardFinish;
		/// <summary>
		/// Raised when the wizard is about to be cancelled or closed; Cancel keeps it open
		/// </summary>
		public event CancelEventHandler QueryCancel;

		protected void SetWizardButtons(WizardButtons buttons)
		{
			WizardSheetForm sheet = FindForm() as WizardSheetForm;
			if (sheet != null)
				sheet.SetWizardButtons(buttons);
		}

		protected void EnableCancelButton(bool enable)
		{
			WizardSheetForm sheet = FindForm() as WizardSheetForm;
			if (sheet != null)
				sheet.EnableCancelButton(enable);
		}

		internal void OnSetActive(CancelEventArgs e)
		{
			if (SetActive != null)
				SetActive(this, e);
		}

		internal void OnWizardNext(WizardPageEventArgs e)
		{
			if (WizardNext != null)
				WizardNext(this, e);
		}

		internal void OnWizardBack(WizardPageEventArgs e)
		{
			if (WizardBack != null)
				WizardBack(this, e);
		}

		internal void OnWizardFinish(WizardPageEventArgs e)
		{
			if (WizardFinish != null)
				WizardFinish(this, e);
		}

		internal void OnQueryCancel(CancelEventArgs e)
		{
			if (QueryCancel != null)
				QueryCancel(this, e);
		}
	}
}
