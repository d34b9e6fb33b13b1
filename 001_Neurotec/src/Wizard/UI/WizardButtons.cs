using System;


namespace Wizard.UI
{
	/// <summary>
	/// Indicates which wizard buttons should be visible on the page
	/// </summary>
	/// <remarks>This is a flags enumeration, so a combination of these flags</remarks>
	[Flags]
	public enum WizardButtons
	{
		/// <summary>
		/// No buttons should be displayed, such as on a Welcome or Finish page
		/// </summary>
		None   = 0,

		/// <summary>
		/// The back button should be displayed
		/// </summary>
		Back   = 1,

		/// <summary>
		/// The next button should be displayed
		/// </summary>
		Next   = 2,

		/// <summary>
		/// The finish button should be displayed
		/// </summary>
		Finish = 4
	}
}
