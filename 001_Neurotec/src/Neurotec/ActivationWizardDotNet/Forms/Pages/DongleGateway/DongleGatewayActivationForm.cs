/*
 * Builds the three-page dongle client wizard with the pages in display order: welcome, options,
 * launch. The constructor creates one NPgdGateway and hands that same object to both the options
 * page and the launch page.
 */
namespace Neurotec.ActivationWizardDotNet.Forms.Pages.DongleGateway
{
    public class DongleGatewayActivationForm : Wizard.UI.WizardSheetForm
    {
        private System.ComponentModel.IContainer components;

        public DongleGatewayActivationForm()
            : this(null)
        {
        }

        public DongleGatewayActivationForm(MainForm form)
        {
            InitializeComponent();

            // The object is shared, so what the options page writes on Next is what the launch
            // page receives.
            NPgdGateway
                lic = new NPgdGateway();

            Pages.Add(new WelcomePageDongleGatewayPage());
            Pages.Add(new DongleGatewayOptionsPage(form, lic));
            Pages.Add(new LaunchServicePage(form, lic));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DongleGatewayActivationForm));
            this.SuspendLayout();
            // 
            // DongleGatewayActivationForm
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
            this.Name = "DongleGatewayActivationForm";
            this.Text = "Dongle (VLM) Client Activation";
            this.ResumeLayout(false);

        }
    }
}
