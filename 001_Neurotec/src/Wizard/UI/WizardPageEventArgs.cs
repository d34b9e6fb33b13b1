using System.ComponentModel;


namespace Wizard.UI
{
	/// <summary>
	/// Event data of the WizardNext, WizardBack and WizardFinish events; setting
	/// <see cref="CancelEventArgs.Cancel"/> keeps the wizard on the current page
	/// </summary>
	public class WizardPageEventArgs : CancelEventArgs
	{
	}
}
