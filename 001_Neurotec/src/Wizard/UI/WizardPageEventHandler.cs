using Wizard.UI;


namespace Wizard.UI {
	/// <summary>
	/// Represents a method that will handle wizard page events
	/// </summary>
	/// <param name="sender">The object where the event handler
	/// is attached</param>
	/// <param name="e">The <see cref="Wizard.UI.WizardPageEventArgs"/>
	/// instance containing the event data</param>
	public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);
}
