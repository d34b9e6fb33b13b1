using System.Windows.Forms;
using Wizard.Controls;


namespace Wizard.UI
{
	/// <summary>
	/// A wizard page with a <see cref="Header"/> banner docked along its top
	/// </summary>
	public class InternalWizardPage : WizardPage
	{
		public InternalWizardPage()
		{
			Banner = new Header();
			Banner.Dock = DockStyle.Top;
			Controls.Add(Banner);
		}

		public Header Banner { get; }
	}
}
