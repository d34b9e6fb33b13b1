/*
 * Wizard shell for single-computer license activation that shows a welcome page, a license
 * management page and a service launch page, in that order. The last two share one NPgdSingle data
 * object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Neurotec.ActivationWizardDotNet.Properties;
using Wizard.UI;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.SingleComputerLicenses
{
	public class SingleComputerLicenseActivationForm : WizardSheetForm
	{
		#region Auto-generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SingleComputerLicenseActivationForm));
			this.SuspendLayout();
			// 
			// SingleComputerLicenseActivationForm
			// 
			this.AcceptButton = this.nextButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(384, 141);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SingleComputerLicenseActivationForm";
			this.Text = "Single PC License Activation";
			this.ResumeLayout(false);

		}
		#endregion

		#region Public constructor

		/// <summary>
		/// Passes null as the main form through to the pages.
		/// </summary>
		public SingleComputerLicenseActivationForm() : this(null) { }

		public SingleComputerLicenseActivationForm(MainForm form)
		{
			// Reuses MainForm.CurrentLicensing when it is an NPgdSingle, otherwise creates a new
			// one, so an existing licensing state carries into the pages.
			object licensing = MainForm.CurrentLicensing;
			NPgdSingle data = licensing is NPgdSingle ? (NPgdSingle)licensing : new NPgdSingle();

			// Required for Windows Form Designer support
			InitializeComponent();

			this.Pages.Add(new WelcomePageSingleComputerLicensePage());
			this.Pages.Add(new LicenseManagementPage(form, data));
            this.Pages.Add(new LaunchServicePage(form, data));
    
		}
		#endregion
	}
}
