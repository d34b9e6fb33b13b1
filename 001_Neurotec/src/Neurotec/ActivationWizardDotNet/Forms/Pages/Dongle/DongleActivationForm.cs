/*
 * Builds a two-page activation wizard. The constructor collects add-on license paths from the main
 * form's product list into a new NPgdDongle, then adds the page sequence. LaunchServicePage
 * receives both the main form and that licensing object.
 */
using System;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.Dongle
{
    public class DongleActivationForm : Wizard.UI.WizardSheetForm
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Without a main form, lic.Licenses stays empty and LaunchServicePage gets a null form.
        /// </summary>
        public DongleActivationForm()
            : this(null)
        {
        }

        /// <summary>
        /// The path of each NAddOnLicense in the product list goes into lic.Licenses. Other license
        /// kinds are skipped. The dongle page comes first: this mode has no settings of its own.
        /// </summary>
        public DongleActivationForm(MainForm form)
        {
            InitializeComponent();

            NPgdDongle
                lic = new NPgdDongle();

            if (form != null)
            {
                try
                {
                    // The list is locked while it is read, and finally unlocks it even when
                    // enumeration throws. An exception is only logged, so the wizard still opens
                    // with whatever paths were added before it.
                    NLicenseList list = form.LockProductList();

                    foreach (NLicense nLicense in list)
                    {
                        NAddOnLicense
                            addOn = nLicense as NAddOnLicense;

                        if (addOn != null)
                        {
                            lic.Licenses.Add(addOn.Path);
                        }
                    }
                }
                catch (Exception e)
                {
                    Licensing.Domain.Misc.Utilities.WriteToLog(
                        "Failed to add license to product list. Reason: {0}", e);
                }
                finally
                {
                    form.UnlockProductList();
                }
            }

            Pages.Add(new EnumerateDonglePage());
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DongleActivationForm));
            this.SuspendLayout();
            // 
            // DongleActivationForm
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
            this.Name = "DongleActivationForm";
            this.Text = "Dongle (VLM) Activation";
            this.ResumeLayout(false);

        }
    }
}
