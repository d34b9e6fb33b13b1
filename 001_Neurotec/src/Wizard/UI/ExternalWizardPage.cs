using System.Windows.Forms;


namespace Wizard.UI
{
	/// <summary>
	/// A wizard page, such as a welcome page, with a picture docked along its left side
	/// </summary>
	public class ExternalWizardPage : WizardPage
	{
		public ExternalWizardPage()
		{
			Sidebar = new PictureBox();
			Sidebar.Dock = DockStyle.Left;
			Sidebar.Width = 165;
			Controls.Add(Sidebar);
		}

		public PictureBox Sidebar { get; }
	}
}
