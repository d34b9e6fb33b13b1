namespace Neurotec.ActivationWizardDotNet.Forms.Pages
{
	partial class EnumerateDonglePage
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.GroupBox gbUp;
		private System.Windows.Forms.GroupBox gbBottom;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbConnectedDongles;
		private System.Windows.Forms.ListView lvDongle;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip toolTip;

		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.gbUp = new System.Windows.Forms.GroupBox();
			this.gbBottom = new System.Windows.Forms.GroupBox();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.lvDongle = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.cbConnectedDongles = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.gbUp.SuspendLayout();
			this.gbBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// Banner
			// 
			this.Banner.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Banner.Size = new System.Drawing.Size(465, 64);
			this.Banner.Subtitle = "In this step ActivationWizardDotNet shows you the status of the Briradex d" +
				"ongles connected to your PC...";
			this.Banner.Title = "Dongle (Volume License Manager) licenses";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(448, 31);
			this.label1.TabIndex = 0;
			this.label1.Text = "In order to use dongle (VLM) based licensing, dongle (VLM) MUST be connected to t" +
				"he computer all the time (Connect the dongle to proceed)!";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(269, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(86, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Dongle(s) status:";
			// 
			// lblStatus
			// 
			this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
			this.lblStatus.ForeColor = System.Drawing.Color.Red;
			this.lblStatus.Location = new System.Drawing.Point(351, 33);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(102, 23);
			this.lblStatus.TabIndex = 2;
			this.lblStatus.Text = "Not Connected!";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// gbUp
			// 
			this.gbUp.Controls.Add(this.lblStatus);
			this.gbUp.Controls.Add(this.label2);
			this.gbUp.Controls.Add(this.label1);
			this.gbUp.Location = new System.Drawing.Point(3, 60);
			this.gbUp.Name = "gbUp";
			this.gbUp.Size = new System.Drawing.Size(459, 60);
			this.gbUp.TabIndex = 1;
			this.gbUp.TabStop = false;
			// 
			// gbBottom
			// 
			this.gbBottom.Controls.Add(this.btnRefresh);
			this.gbBottom.Controls.Add(this.lvDongle);
			this.gbBottom.Controls.Add(this.cbConnectedDongles);
			this.gbBottom.Controls.Add(this.label3);
			this.gbBottom.Location = new System.Drawing.Point(3, 119);
			this.gbBottom.Name = "gbBottom";
			this.gbBottom.Size = new System.Drawing.Size(459, 198);
			this.gbBottom.TabIndex = 2;
			this.gbBottom.TabStop = false;
			this.gbBottom.Text = "Dongle Information";
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(376, 22);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(75, 23);
			this.btnRefresh.TabIndex = 2;
			this.btnRefresh.Text = "&Refresh";
			this.toolTip.SetToolTip(this.btnRefresh, "Refresh the dongle and license list in dongle.");
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// lvDongle
			// 
			this.lvDongle.AllowDrop = true;
			this.lvDongle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.lvDongle.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.lvDongle.FullRowSelect = true;
			this.lvDongle.GridLines = true;
			this.lvDongle.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvDongle.HideSelection = false;
			this.lvDongle.Location = new System.Drawing.Point(6, 49);
			this.lvDongle.Name = "lvDongle";
			this.lvDongle.Size = new System.Drawing.Size(445, 143);
			this.lvDongle.TabIndex = 3;
			this.lvDongle.Tag = "";
			this.lvDongle.UseCompatibleStateImageBehavior = false;
			this.lvDongle.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Product";
			this.columnHeader1.Width = 323;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Licenses";
			this.columnHeader2.Width = 88;
			// 
			// cbConnectedDongles
			// 
			this.cbConnectedDongles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbConnectedDongles.Enabled = false;
			this.cbConnectedDongles.FormattingEnabled = true;
			this.cbConnectedDongles.Location = new System.Drawing.Point(129, 22);
			this.cbConnectedDongles.Name = "cbConnectedDongles";
			this.cbConnectedDongles.Size = new System.Drawing.Size(121, 21);
			this.cbConnectedDongles.TabIndex = 1;
			this.toolTip.SetToolTip(this.cbConnectedDongles, "Please select dongle for which to display info.");
			this.cbConnectedDongles.SelectedIndexChanged += new System.EventHandler(this.cbConnectedDongles_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(5, 25);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(118, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Connected dongles ids:";
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Information";
			// 
			// EnumerateDonglePage
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.gbBottom);
			this.Controls.Add(this.gbUp);
			this.Name = "EnumerateDonglePage";
			this.Size = new System.Drawing.Size(465, 320);
			this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.EnumerateDonglePage_WizardNext);
			this.SetActive += new System.ComponentModel.CancelEventHandler(this.EnumerateDonglePage_SetActive);
			this.Controls.SetChildIndex(this.gbUp, 0);
			this.Controls.SetChildIndex(this.gbBottom, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.gbUp.ResumeLayout(false);
			this.gbUp.PerformLayout();
			this.gbBottom.ResumeLayout(false);
			this.gbBottom.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
