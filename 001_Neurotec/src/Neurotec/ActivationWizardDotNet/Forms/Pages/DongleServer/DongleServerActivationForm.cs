/*
 * Builds the four-page dongle server wizard with the pages in order: welcome, options, dongle
 * enumeration, launch. The constructor creates one NPgdServer and fills its Licenses with the path
 * of every add-on license in the main form's product list. It then passes that same object to the
 * options and launch pages.
 */
using System;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.DongleServer
{
    public class DongleServerActivationForm : Wizard.UI.WizardSheetForm
    {
        private System.ComponentModel.IContainer components;

        public DongleServerActivationForm()
            : this(null)
        {
        }

        public DongleServerActivationForm(MainForm form)
        {
            InitializeComponent();

            NPgdServer
                lic = new NPgdServer();

            // If form is null, LockProductList throws a NullReferenceException. That is caught and
            // logged, the unlock is skipped, and the wizard still opens with an empty license
            // list.
            try
            {
                NLicenseList list = form.LockProductList();

                foreach (NLicense nLicense in list)
                {
                    // Only add-on licenses contribute paths. Other entries in the list are
                    // skipped.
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
                // Unlocks in finally so the list is released even when enumeration throws partway.
                // Paths added before the failure are kept.
                if (form != null)
                    form.UnlockProductList();
            }

            Pages.Add(new WelcomePageDongleServerPage());
            Pages.Add(new DongleServerOptionsPage(form, lic));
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DongleServerActivationForm));
            this.SuspendLayout();
            // 
            // DongleServerActivationForm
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
            this.Name = "DongleServerActivationForm";
            this.Text = "Dongle (VLM) Server Activation";
            this.ResumeLayout(false);

        }
    }
}
