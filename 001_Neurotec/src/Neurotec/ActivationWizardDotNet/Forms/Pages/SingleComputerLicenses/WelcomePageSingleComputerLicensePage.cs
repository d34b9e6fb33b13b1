/*
 * First page of the single-computer license wizard, showing a sidebar image, a title and
 * introduction text. Its only behaviour is to offer just the Next button whenever the page becomes
 * active.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet.Properties;
using Wizard.Controls;
using Wizard.UI;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.SingleComputerLicenses
{
	public class WelcomePageSingleComputerLicensePage : ExternalWizardPage
	{
		#region Auto-generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label introductionLabel;
		private System.Windows.Forms.Label promptLabel;
		private Wizard.Controls.EtchedLine etchedLine1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.titleLabel = new System.Windows.Forms.Label();
			this.introductionLabel = new System.Windows.Forms.Label();
			this.promptLabel = new System.Windows.Forms.Label();
			this.etchedLine1 = new Wizard.Controls.EtchedLine();
			this.SuspendLayout();
			// 
			// Sidebar
			// 
			this.Sidebar.Image = Resources.SingleComputerLicense_Wizard;
			this.Sidebar.Size = new System.Drawing.Size(152, 365);
			// 
			// titleLabel
			// 
			this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.titleLabel.Location = new System.Drawing.Point(158, 3);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(363, 47);
			this.titleLabel.TabIndex = 1;
			this.titleLabel.Text = "Welcome to Single PC License Activation Wizard";
			// 
			// introductionLabel
			// 
			this.introductionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.introductionLabel.Location = new System.Drawing.Point(153, 123);
			this.introductionLabel.Name = "introductionLabel";
			this.introductionLabel.Size = new System.Drawing.Size(362, 75);
			this.introductionLabel.TabIndex = 2;
			this.introductionLabel.Text = "A single computer license allows to install and run licensed component on a sing" +
    "le Personal Computer or on one Server CPU.";
			this.introductionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// promptLabel
			// 
			this.promptLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.promptLabel.Location = new System.Drawing.Point(159, 349);
			this.promptLabel.Name = "promptLabel";
			this.promptLabel.Size = new System.Drawing.Size(336, 16);
			this.promptLabel.TabIndex = 3;
			this.promptLabel.Text = "Press Next to continue...";
			// 
			// etchedLine1
			// 
			this.etchedLine1.BackColor = System.Drawing.Color.Transparent;
			this.etchedLine1.Edge = Wizard.Controls.EtchEdge.Left;
			this.etchedLine1.Location = new System.Drawing.Point(151, 0);
			this.etchedLine1.Name = "etchedLine1";
			this.etchedLine1.Size = new System.Drawing.Size(10, 365);
			this.etchedLine1.TabIndex = 5;
			// 
			// WelcomePageSingleComputerLicensePage
			// 
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.introductionLabel);
			this.Controls.Add(this.etchedLine1);
			this.Controls.Add(this.promptLabel);
			this.Name = "WelcomePageSingleComputerLicensePage";
			this.Size = new System.Drawing.Size(513, 365);
			this.SetActive += new System.ComponentModel.CancelEventHandler(this.WelcomePage_SetActive);
			this.Controls.SetChildIndex(this.Sidebar, 0);
			this.Controls.SetChildIndex(this.promptLabel, 0);
			this.Controls.SetChildIndex(this.etchedLine1, 0);
			this.Controls.SetChildIndex(this.introductionLabel, 0);
			this.Controls.SetChildIndex(this.titleLabel, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Constructor

		/// <summary>
		/// InitializeComponent also wires the SetActive handler, so it must run for the page to set
		/// its buttons.
		/// </summary>
		public WelcomePageSingleComputerLicensePage()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		#endregion

		#region Private methods

	    /// <summary>
	    /// Leaves Next as the only wizard button offered on this page.
	    /// </summary>
	    private void WelcomePage_SetActive(object sender, CancelEventArgs e)
		{
			SetWizardButtons(WizardButtons.Next);
		}

		#endregion
	}
}
