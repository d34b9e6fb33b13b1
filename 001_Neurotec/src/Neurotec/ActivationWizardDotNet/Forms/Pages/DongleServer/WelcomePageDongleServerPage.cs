/*
 * A wizard welcome page that only sets up its static labels, etched divider and sidebar images.
 * When the page becomes active it enables just the Next button.
 */
namespace Neurotec.ActivationWizardDotNet.Forms.Pages.DongleServer
{
    using System.Windows.Forms;
    using Wizard.Controls;
    using Wizard.UI;

    public class WelcomePageDongleServerPage : ExternalWizardPage
    {
        private Label titleLabel;
        private Label introductionLabel;
        private Label promptLabel;
        private EtchedLine etchedLine1;
        private System.ComponentModel.IContainer components;

        public WelcomePageDongleServerPage()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.titleLabel = new System.Windows.Forms.Label();
            this.introductionLabel = new System.Windows.Forms.Label();
            this.promptLabel = new System.Windows.Forms.Label();
            this.etchedLine1 = new EtchedLine();
            this.SuspendLayout();
            // 
            // Sidebar
            // 
            this.Sidebar.BackgroundImage = global::Neurotec.ActivationWizardDotNet.Properties.Resources.Neurotechnology;
            this.Sidebar.Image = global::Neurotec.ActivationWizardDotNet.Properties.Resources.ClientServer_ClientRole;
            this.Sidebar.Size = new System.Drawing.Size(187, 320);
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(188, 3);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(285, 47);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Welcome to Dongle (VLM) Server Activation Wizard";
            // 
            // introductionLabel
            // 
            this.introductionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.introductionLabel.Location = new System.Drawing.Point(188, 78);
            this.introductionLabel.Name = "introductionLabel";
            this.introductionLabel.Size = new System.Drawing.Size(274, 138);
            this.introductionLabel.TabIndex = 2;
            this.introductionLabel.Text = "A Dongle (VLM) Server shares the licenses of the dongle plugged into this computer with the Dongle (VLM) Clients on the network.\r\n\r\nThis wizard sets the address and port the server listens on and its broadcast configuration, shows the connected dongles and installs the activation service in server mode.";
            this.introductionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // promptLabel
            // 
            this.promptLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.promptLabel.Location = new System.Drawing.Point(185, 304);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(288, 16);
            this.promptLabel.TabIndex = 3;
            this.promptLabel.Text = "Press Next to continue...";
            // 
            // etchedLine1
            // 
            this.etchedLine1.BackColor = System.Drawing.Color.Transparent;
            this.etchedLine1.Edge = Wizard.Controls.EtchEdge.Left;
            this.etchedLine1.Location = new System.Drawing.Point(182, 0);
            this.etchedLine1.Name = "etchedLine1";
            this.etchedLine1.Size = new System.Drawing.Size(10, 320);
            this.etchedLine1.TabIndex = 5;
            // 
            // WelcomePageDongleServerPage
            // 
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.etchedLine1);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.introductionLabel);
            this.Name = "WelcomePageDongleServerPage";
            this.Size = new System.Drawing.Size(465, 320);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.WelcomePage_SetActive);
            this.Controls.SetChildIndex(this.Sidebar, 0);
            this.Controls.SetChildIndex(this.introductionLabel, 0);
            this.Controls.SetChildIndex(this.titleLabel, 0);
            this.Controls.SetChildIndex(this.etchedLine1, 0);
            this.Controls.SetChildIndex(this.promptLabel, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private void WelcomePage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only Next is offered here, so Back stays disabled on this opening page.
            this.SetWizardButtons(WizardButtons.Next);
        }
    }
}
