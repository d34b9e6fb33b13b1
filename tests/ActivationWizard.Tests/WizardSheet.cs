using System;
using System.Windows.Forms;
using Wizard.UI;

namespace ActivationWizard.Tests
{
	/// <summary>
	/// A wizard window of the program, shown and moved through with its own buttons.
	/// </summary>
	public sealed class WizardSheet : IDisposable
	{
		private readonly WizardSheetForm _sheet;

		public WizardSheet(WizardSheetForm sheet)
		{
			_sheet = sheet;
			_sheet.Show();
			Application.DoEvents();
		}

		public WizardPage Page
		{
			get { return MainWindow.Field<WizardPage>(_sheet, "_activePage"); }
		}

		public T Control<T>(string name)
		{
			return MainWindow.Field<T>(Page, name);
		}

		public void Next()
		{
			MainWindow.Field<Button>(_sheet, "nextButton").PerformClick();
			Application.DoEvents();
		}

		public void Dispose()
		{
			_sheet.Dispose();
		}
	}
}
