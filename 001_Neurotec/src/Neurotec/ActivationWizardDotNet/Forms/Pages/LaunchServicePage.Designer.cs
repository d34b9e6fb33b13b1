namespace Neurotec.ActivationWizardDotNet.Forms.Pages
{
	partial class LaunchServicePage
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnInstallService = new System.Windows.Forms.Button();
			this.lblPressHere = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.bwMain = new System.ComponentModel.BackgroundWorker();
			this.slStatus = new StatusList();
			this.siSavePgd = new StatusItem(this.components);
			this.siStopLicensingService = new StatusItem(this.components);
			this.siRemoveServices = new StatusItem(this.components);
			this.siInstallNew = new StatusItem(this.components);
			this.siStartService = new StatusItem(this.components);
			this.SuspendLayout();
			// 
			// Banner
			// 
			this.Banner.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Banner.Size = new System.Drawing.Size(465, 64);
			this.Banner.Subtitle = "In this step Briradex activation service will be installed.";
			this.Banner.Title = "Activation service installer";
			// 
			// btnInstallService
			// 
			this.btnInstallService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnInstallService.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
			this.btnInstallService.Location = new System.Drawing.Point(298, 277);
			this.btnInstallService.Name = "btnInstallService";
			this.btnInstallService.Size = new System.Drawing.Size(150, 40);
			this.btnInstallService.TabIndex = 3;
			this.btnInstallService.Text = "&Install activation service";
			this.btnInstallService.UseVisualStyleBackColor = true;
			this.btnInstallService.Click += new System.EventHandler(this.btnInstallService_Click);
			// 
			// lblPressHere
			// 
			this.lblPressHere.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblPressHere.Location = new System.Drawing.Point(11, 277);
			this.lblPressHere.Name = "lblPressHere";
			this.lblPressHere.Size = new System.Drawing.Size(281, 36);
			this.lblPressHere.TabIndex = 2;
			this.lblPressHere.Text = "Press \"Install activation service\" in order to install and start the activation service...";
			// 
			// toolTip
			// 
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Information";
			// 
			// bwMain
			// 
			this.bwMain.WorkerSupportsCancellation = true;
			this.bwMain.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwMain_DoWork);
			this.bwMain.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwMain_RunWorkerCompleted);
			// 
			// slStatus
			// 
			this.slStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.slStatus.CompleteImage = global::Neurotec.ActivationWizardDotNet.Properties.Resources.okTick;
			this.slStatus.FailedImage = global::Neurotec.ActivationWizardDotNet.Properties.Resources.bad;
			this.slStatus.ImageSize = new System.Drawing.Size(12, 12);
			this.slStatus.Items.Add(this.siSavePgd);
			this.slStatus.Items.Add(this.siStopLicensingService);
			this.slStatus.Items.Add(this.siRemoveServices);
			this.slStatus.Items.Add(this.siInstallNew);
			this.slStatus.Items.Add(this.siStartService);
			this.slStatus.LineColor = System.Drawing.Color.Black;
			this.slStatus.Location = new System.Drawing.Point(14, 70);
			this.slStatus.Name = "slStatus";
			this.slStatus.ShowButtom = true;
			this.slStatus.ShowTitle = true;
			this.slStatus.Size = new System.Drawing.Size(434, 204);
			this.slStatus.TabIndex = 1;
			this.slStatus.TabStop = false;
			this.slStatus.Text = "Activation service installation task";
			// 
			// siSavePgd
			// 
			this.siSavePgd.Maximum = 100;
			this.siSavePgd.Minimum = 0;
			this.siSavePgd.Status = StatusItem.CurrentStatus.Pending;
			this.siSavePgd.Text = "Save activation service configuration file";
			this.siSavePgd.Value = 0;
			// 
			// siStopLicensingService
			// 
			this.siStopLicensingService.Maximum = 100;
			this.siStopLicensingService.Minimum = 0;
			this.siStopLicensingService.Status = StatusItem.CurrentStatus.Pending;
			this.siStopLicensingService.Text = "Stop previous activation service";
			this.siStopLicensingService.Value = 0;
			// 
			// siRemoveServices
			// 
			this.siRemoveServices.Maximum = 100;
			this.siRemoveServices.Minimum = 0;
			this.siRemoveServices.Status = StatusItem.CurrentStatus.Pending;
			this.siRemoveServices.Text = "Remove previous activation service";
			this.siRemoveServices.Value = 0;
			// 
			// siInstallNew
			// 
			this.siInstallNew.Maximum = 100;
			this.siInstallNew.Minimum = 0;
			this.siInstallNew.Status = StatusItem.CurrentStatus.Pending;
			this.siInstallNew.Text = "Install new activation service";
			this.siInstallNew.Value = 0;
			// 
			// siStartService
			// 
			this.siStartService.Maximum = 100;
			this.siStartService.Minimum = 0;
			this.siStartService.Status = StatusItem.CurrentStatus.Pending;
			this.siStartService.Text = "Start created activation service";
			this.siStartService.Value = 0;
			// 
			// LaunchServicePage
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.slStatus);
			this.Controls.Add(this.lblPressHere);
			this.Controls.Add(this.btnInstallService);
			this.Name = "LaunchServicePage";
			this.Size = new System.Drawing.Size(465, 320);
			this.QueryCancel += new System.ComponentModel.CancelEventHandler(this.LaunchServicePage_QueryCancel);
			this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.LaunchService_WizardNext);
			this.SetActive += new System.ComponentModel.CancelEventHandler(this.LaunchService_SetActive);
			this.Controls.SetChildIndex(this.btnInstallService, 0);
			this.Controls.SetChildIndex(this.lblPressHere, 0);
			this.Controls.SetChildIndex(this.slStatus, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button btnInstallService;
		private StatusList slStatus;
		private System.Windows.Forms.Label lblPressHere;
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.BackgroundWorker bwMain;
		private StatusItem siRemoveServices;
		private StatusItem siSavePgd;
		private StatusItem siInstallNew;
		private StatusItem siStartService;
		private StatusItem siStopLicensingService;
	}
}
