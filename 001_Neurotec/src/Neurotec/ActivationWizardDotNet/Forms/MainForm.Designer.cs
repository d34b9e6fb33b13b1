using Neurotec.ActivationWizardDotNet.Forms.GUI;

namespace Neurotec.ActivationWizardDotNet.Forms
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.msMainMenu = new System.Windows.Forms.MenuStrip();
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.activationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.usingDongleVLMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.serialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.dongleVLMServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dongleVLMClientToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.diagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.generateDiagnosticsInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.proxyForActivationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatus = new System.Windows.Forms.StatusStrip();
			this.tslblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsProgressNar = new System.Windows.Forms.ToolStripProgressBar();
			this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.tbPgsInfo = new System.Windows.Forms.RichTextBox();
			this.btnStartStop = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.pbPgIsRunning = new System.Windows.Forms.PictureBox();
			this.lblPgIsRunning = new System.Windows.Forms.Label();
			this.pnlUp = new System.Windows.Forms.Panel();
			this.btnSingle = new RibbonStyle.RibbonMenuButton();
			this.toolbarImages32 = new System.Windows.Forms.ImageList(this.components);
			this.btnDongleClient = new RibbonStyle.RibbonMenuButton();
			this.btnDiagnostics = new RibbonStyle.RibbonMenuButton();
			this.btnDongleServer = new RibbonStyle.RibbonMenuButton();
			this.btnDongle = new RibbonStyle.RibbonMenuButton();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.btnAdd = new System.Windows.Forms.ToolStripButton();
			this.btnRemove = new System.Windows.Forms.ToolStripButton();
			this.btnRefresh = new System.Windows.Forms.ToolStripButton();
			this.pvMain = new Neurotec.ActivationWizardDotNet.Forms.GUI.ProductView();
			this.bwLicenseValidator = new System.ComponentModel.BackgroundWorker();
			this.bwDongleEnumerator = new System.ComponentModel.BackgroundWorker();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.mainMenu.SuspendLayout();
			this.menuStatus.SuspendLayout();
			this.tlpMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.pnlLeft.SuspendLayout();
			this.groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbPgIsRunning)).BeginInit();
			this.pnlUp.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// msMainMenu
			// 
			this.msMainMenu.Location = new System.Drawing.Point(0, 0);
			this.msMainMenu.Name = "msMainMenu";
			this.msMainMenu.Size = new System.Drawing.Size(776, 24);
			this.msMainMenu.TabIndex = 1;
			this.msMainMenu.Text = "menuStrip1";
			// 
			// mainMenu
			// 
			this.mainMenu.BackColor = System.Drawing.Color.White;
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.activationToolStripMenuItem,
            this.diagnosticsToolStripMenuItem,
            this.tsmSettings});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Size = new System.Drawing.Size(776, 24);
			this.mainMenu.TabIndex = 0;
			this.mainMenu.Text = "menuStrip1";
			// 
			// activationToolStripMenuItem
			// 
			this.activationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.usingDongleVLMToolStripMenuItem,
            this.toolStripSeparator1,
            this.serialToolStripMenuItem,
            this.toolStripSeparator2,
            this.dongleVLMServerToolStripMenuItem,
            this.dongleVLMClientToolStripMenuItem});
			this.activationToolStripMenuItem.Name = "activationToolStripMenuItem";
			this.activationToolStripMenuItem.Size = new System.Drawing.Size(73, 20);
			this.activationToolStripMenuItem.Text = "&Activation";
			// 
			// usingDongleVLMToolStripMenuItem
			// 
			this.usingDongleVLMToolStripMenuItem.Name = "usingDongleVLMToolStripMenuItem";
			this.usingDongleVLMToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
			this.usingDongleVLMToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
			this.usingDongleVLMToolStripMenuItem.Text = "&Dongle (VLM)";
			this.usingDongleVLMToolStripMenuItem.ToolTipText = "Activates the product using the provided dongle (dongle must be connected to the " +
				"computer).";
			this.usingDongleVLMToolStripMenuItem.Click += new System.EventHandler(this.usingDongleVLMToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(247, 6);
			// 
			// serialToolStripMenuItem
			// 
			this.serialToolStripMenuItem.Name = "serialToolStripMenuItem";
			this.serialToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
			this.serialToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
			this.serialToolStripMenuItem.Text = "&Single Computer Licenses";
			this.serialToolStripMenuItem.ToolTipText = "Activates the product using the provided serial key and generated license files.";
			this.serialToolStripMenuItem.Click += new System.EventHandler(this.serialToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(247, 6);
			// 
			// dongleVLMServerToolStripMenuItem
			// 
			this.dongleVLMServerToolStripMenuItem.Name = "dongleVLMServerToolStripMenuItem";
			this.dongleVLMServerToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Alt)));
			this.dongleVLMServerToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
			this.dongleVLMServerToolStripMenuItem.Text = "D&ongle (VLM) Server";
			this.dongleVLMServerToolStripMenuItem.ToolTipText = "Configures current computer to act as a server for distributing the licenses.";
			this.dongleVLMServerToolStripMenuItem.Click += new System.EventHandler(this.dongleVLMServerToolStripMenuItem_Click);
			// 
			// dongleVLMClientToolStripMenuItem
			// 
			this.dongleVLMClientToolStripMenuItem.Name = "dongleVLMClientToolStripMenuItem";
			this.dongleVLMClientToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Alt)));
			this.dongleVLMClientToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
			this.dongleVLMClientToolStripMenuItem.Text = "Dongle (VLM) &Client";
			this.dongleVLMClientToolStripMenuItem.ToolTipText = "Configures this computer to receive the licenses from a Dongle (VLM) Client confi" +
				"gured computer.";
			this.dongleVLMClientToolStripMenuItem.Click += new System.EventHandler(this.dongleVLMClientToolStripMenuItem_Click);
			// 
			// diagnosticsToolStripMenuItem
			// 
			this.diagnosticsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generateDiagnosticsInformationToolStripMenuItem});
			this.diagnosticsToolStripMenuItem.Name = "diagnosticsToolStripMenuItem";
			this.diagnosticsToolStripMenuItem.Size = new System.Drawing.Size(80, 20);
			this.diagnosticsToolStripMenuItem.Text = "Diagnostics";
			// 
			// generateDiagnosticsInformationToolStripMenuItem
			// 
			this.generateDiagnosticsInformationToolStripMenuItem.Name = "generateDiagnosticsInformationToolStripMenuItem";
			this.generateDiagnosticsInformationToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
			this.generateDiagnosticsInformationToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
			this.generateDiagnosticsInformationToolStripMenuItem.Text = "&Generate diagnostics information";
			this.generateDiagnosticsInformationToolStripMenuItem.ToolTipText = "Generates diagnostic information to send to Briradex or distributors.";
			this.generateDiagnosticsInformationToolStripMenuItem.Click += new System.EventHandler(this.generateDiagnosticsInformationToolStripMenuItem_Click);
			// 
			// tsmSettings
			// 
			this.tsmSettings.AutoToolTip = true;
			this.tsmSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.proxyForActivationToolStripMenuItem});
			this.tsmSettings.Name = "tsmSettings";
			this.tsmSettings.Size = new System.Drawing.Size(61, 20);
			this.tsmSettings.Text = "&Settings";
			this.tsmSettings.ToolTipText = "Settings for ActivationWizardDotNet";
			this.tsmSettings.Visible = false;
			// 
			// proxyForActivationToolStripMenuItem
			// 
			this.proxyForActivationToolStripMenuItem.Name = "proxyForActivationToolStripMenuItem";
			this.proxyForActivationToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
			this.proxyForActivationToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.proxyForActivationToolStripMenuItem.Text = "&Proxy";
			this.proxyForActivationToolStripMenuItem.ToolTipText = "Specifies settings for connecting via proxy to Briradex services.";
			this.proxyForActivationToolStripMenuItem.Click += new System.EventHandler(this.proxyForActivationToolStripMenuItem_Click);
			// 
			// menuStatus
			// 
			this.menuStatus.BackColor = System.Drawing.Color.White;
			this.menuStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslblStatus,
            this.tsProgressNar});
			this.menuStatus.Location = new System.Drawing.Point(0, 543);
			this.menuStatus.Name = "menuStatus";
			this.menuStatus.Size = new System.Drawing.Size(776, 22);
			this.menuStatus.TabIndex = 1;
			this.menuStatus.Text = "statusStrip1";
			// 
			// tslblStatus
			// 
			this.tslblStatus.AutoSize = false;
			this.tslblStatus.Name = "tslblStatus";
			this.tslblStatus.Size = new System.Drawing.Size(300, 17);
			this.tslblStatus.Text = "statusLabel";
			this.tslblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tslblStatus.ToolTipText = "Shows the current status of the ActivationWizardDotNet";
			// 
			// tsProgressNar
			// 
			this.tsProgressNar.Name = "tsProgressNar";
			this.tsProgressNar.Size = new System.Drawing.Size(100, 16);
			this.tsProgressNar.Visible = false;
			// 
			// tlpMain
			// 
			this.tlpMain.ColumnCount = 2;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
			this.tlpMain.Controls.Add(this.pictureBox1, 1, 0);
			this.tlpMain.Controls.Add(this.pnlLeft, 1, 1);
			this.tlpMain.Controls.Add(this.pnlUp, 0, 0);
			this.tlpMain.Controls.Add(this.pnlMain, 0, 1);
			this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpMain.Location = new System.Drawing.Point(0, 24);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 2;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 82F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tlpMain.Size = new System.Drawing.Size(776, 519);
			this.tlpMain.TabIndex = 2;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Image = global::Neurotec.ActivationWizardDotNet.Properties.Resources.Briradex;
			this.pictureBox1.Location = new System.Drawing.Point(539, 3);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(234, 76);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// pnlLeft
			// 
			this.pnlLeft.BackColor = System.Drawing.Color.White;
			this.pnlLeft.Controls.Add(this.groupBox);
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlLeft.Location = new System.Drawing.Point(539, 85);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(234, 431);
			this.pnlLeft.TabIndex = 0;
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.tbPgsInfo);
			this.groupBox.Controls.Add(this.btnStartStop);
			this.groupBox.Controls.Add(this.pbPgIsRunning);
			this.groupBox.Controls.Add(this.lblPgIsRunning);
			this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(234, 431);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Briradex activation service status";
			// 
			// tbPgsInfo
			// 
			this.tbPgsInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbPgsInfo.Location = new System.Drawing.Point(6, 50);
			this.tbPgsInfo.Name = "tbPgsInfo";
			this.tbPgsInfo.Size = new System.Drawing.Size(222, 375);
			this.tbPgsInfo.TabIndex = 5;
			this.tbPgsInfo.Text = "";
			// 
			// btnStartStop
			// 
			this.btnStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnStartStop.ImageIndex = 1;
			this.btnStartStop.ImageList = this.imageList;
			this.btnStartStop.Location = new System.Drawing.Point(193, 17);
			this.btnStartStop.Name = "btnStartStop";
			this.btnStartStop.Size = new System.Drawing.Size(35, 27);
			this.btnStartStop.TabIndex = 4;
			this.btnStartStop.UseVisualStyleBackColor = true;
			this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Stop.png");
			this.imageList.Images.SetKeyName(1, "Run.png");
			// 
			// pbPgIsRunning
			// 
			this.pbPgIsRunning.Location = new System.Drawing.Point(6, 17);
			this.pbPgIsRunning.Name = "pbPgIsRunning";
			this.pbPgIsRunning.Size = new System.Drawing.Size(28, 27);
			this.pbPgIsRunning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbPgIsRunning.TabIndex = 2;
			this.pbPgIsRunning.TabStop = false;
			// 
			// lblPgIsRunning
			// 
			this.lblPgIsRunning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblPgIsRunning.AutoSize = true;
			this.lblPgIsRunning.Font = new System.Drawing.Font("Mangal", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblPgIsRunning.ForeColor = System.Drawing.Color.Red;
			this.lblPgIsRunning.Location = new System.Drawing.Point(40, 21);
			this.lblPgIsRunning.Name = "lblPgIsRunning";
			this.lblPgIsRunning.Size = new System.Drawing.Size(95, 16);
			this.lblPgIsRunning.TabIndex = 1;
			this.lblPgIsRunning.Text = "Not running!";
			this.lblPgIsRunning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlUp
			// 
			this.pnlUp.Controls.Add(this.btnSingle);
			this.pnlUp.Controls.Add(this.btnDongleClient);
			this.pnlUp.Controls.Add(this.btnDiagnostics);
			this.pnlUp.Controls.Add(this.btnDongleServer);
			this.pnlUp.Controls.Add(this.btnDongle);
			this.pnlUp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlUp.Location = new System.Drawing.Point(3, 3);
			this.pnlUp.Name = "pnlUp";
			this.pnlUp.Size = new System.Drawing.Size(530, 76);
			this.pnlUp.TabIndex = 2;
			// 
			// btnSingle
			// 
			this.btnSingle.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
			this.btnSingle.BackColor = System.Drawing.Color.Transparent;
			this.btnSingle.ColorBase = System.Drawing.Color.Teal;
			this.btnSingle.ColorBaseStroke = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(0)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
			this.btnSingle.ColorOn = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(214)))), ((int)(((byte)(78)))));
			this.btnSingle.ColorOnStroke = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(177)))), ((int)(((byte)(118)))));
			this.btnSingle.ColorPress = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.btnSingle.ColorPressStroke = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.btnSingle.FadingSpeed = 0;
			this.btnSingle.FlatAppearance.BorderSize = 0;
			this.btnSingle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSingle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSingle.ForeColor = System.Drawing.Color.Black;
			this.btnSingle.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.Left;
			this.btnSingle.ImageIndex = 1;
			this.btnSingle.ImageList = this.toolbarImages32;
			this.btnSingle.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Top;
			this.btnSingle.ImageOffset = 5;
			this.btnSingle.IsPressed = false;
			this.btnSingle.KeepPress = false;
			this.btnSingle.Location = new System.Drawing.Point(0, 3);
			this.btnSingle.MaxImageSize = new System.Drawing.Point(32, 32);
			this.btnSingle.MenuPos = new System.Drawing.Point(0, 0);
			this.btnSingle.Name = "btnSingle";
			this.btnSingle.Radius = 8;
			this.btnSingle.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Yes;
			this.btnSingle.Size = new System.Drawing.Size(97, 70);
			this.btnSingle.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.No;
			this.btnSingle.SplitDistance = 0;
			this.btnSingle.TabIndex = 49;
			this.btnSingle.Text = "Single PC";
			this.btnSingle.Title = "";
			this.toolTip.SetToolTip(this.btnSingle, "Activates the product using the provided serial key and generated license files o" +
				"r imports already generated license files.");
			this.btnSingle.UseVisualStyleBackColor = true;
			this.btnSingle.Click += new System.EventHandler(this.serialToolStripMenuItem_Click);
			// 
			// toolbarImages32
			// 
			this.toolbarImages32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImages32.ImageStream")));
			this.toolbarImages32.TransparentColor = System.Drawing.Color.Transparent;
			this.toolbarImages32.Images.SetKeyName(0, "DongleBtn.png");
			this.toolbarImages32.Images.SetKeyName(1, "SinglePCBtn.png");
			this.toolbarImages32.Images.SetKeyName(2, "DongleServerBtn.png");
			this.toolbarImages32.Images.SetKeyName(3, "DongleClientBtn.png");
			this.toolbarImages32.Images.SetKeyName(4, "DiagnoseBtn.png");
			// 
			// btnDongleClient
			// 
			this.btnDongleClient.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
			this.btnDongleClient.BackColor = System.Drawing.Color.Transparent;
			this.btnDongleClient.ColorBase = System.Drawing.Color.Teal;
			this.btnDongleClient.ColorBaseStroke = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(0)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
			this.btnDongleClient.ColorOn = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(214)))), ((int)(((byte)(78)))));
			this.btnDongleClient.ColorOnStroke = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(177)))), ((int)(((byte)(118)))));
			this.btnDongleClient.ColorPress = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.btnDongleClient.ColorPressStroke = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.btnDongleClient.FadingSpeed = 0;
			this.btnDongleClient.FlatAppearance.BorderSize = 0;
			this.btnDongleClient.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDongleClient.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDongleClient.ForeColor = System.Drawing.Color.Black;
			this.btnDongleClient.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.Right;
			this.btnDongleClient.ImageIndex = 3;
			this.btnDongleClient.ImageList = this.toolbarImages32;
			this.btnDongleClient.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Top;
			this.btnDongleClient.ImageOffset = 5;
			this.btnDongleClient.IsPressed = false;
			this.btnDongleClient.KeepPress = false;
			this.btnDongleClient.Location = new System.Drawing.Point(285, 3);
			this.btnDongleClient.MaxImageSize = new System.Drawing.Point(32, 32);
			this.btnDongleClient.MenuPos = new System.Drawing.Point(0, 0);
			this.btnDongleClient.Name = "btnDongleClient";
			this.btnDongleClient.Radius = 10;
			this.btnDongleClient.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Yes;
			this.btnDongleClient.Size = new System.Drawing.Size(97, 70);
			this.btnDongleClient.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.No;
			this.btnDongleClient.SplitDistance = 5;
			this.btnDongleClient.TabIndex = 48;
			this.btnDongleClient.Text = "Dongle (VLM) Client";
			this.btnDongleClient.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.btnDongleClient.Title = "";
			this.toolTip.SetToolTip(this.btnDongleClient, "Configures this computer to receive the licenses from a Dongle (VLM) Server confi" +
				"gured computer.");
			this.btnDongleClient.UseVisualStyleBackColor = true;
			this.btnDongleClient.Click += new System.EventHandler(this.dongleVLMClientToolStripMenuItem_Click);
			// 
			// btnDiagnostics
			// 
			this.btnDiagnostics.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
			this.btnDiagnostics.BackColor = System.Drawing.Color.Transparent;
			this.btnDiagnostics.ColorBase = System.Drawing.Color.Teal;
			this.btnDiagnostics.ColorBaseStroke = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(0)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
			this.btnDiagnostics.ColorOn = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(214)))), ((int)(((byte)(78)))));
			this.btnDiagnostics.ColorOnStroke = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(177)))), ((int)(((byte)(118)))));
			this.btnDiagnostics.ColorPress = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.btnDiagnostics.ColorPressStroke = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.btnDiagnostics.FadingSpeed = 0;
			this.btnDiagnostics.FlatAppearance.BorderSize = 0;
			this.btnDiagnostics.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDiagnostics.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDiagnostics.ForeColor = System.Drawing.Color.Black;
			this.btnDiagnostics.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.None;
			this.btnDiagnostics.ImageIndex = 4;
			this.btnDiagnostics.ImageList = this.toolbarImages32;
			this.btnDiagnostics.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Top;
			this.btnDiagnostics.ImageOffset = 5;
			this.btnDiagnostics.IsPressed = false;
			this.btnDiagnostics.KeepPress = false;
			this.btnDiagnostics.Location = new System.Drawing.Point(433, 3);
			this.btnDiagnostics.MaxImageSize = new System.Drawing.Point(32, 32);
			this.btnDiagnostics.MenuPos = new System.Drawing.Point(0, 0);
			this.btnDiagnostics.Name = "btnDiagnostics";
			this.btnDiagnostics.Radius = 10;
			this.btnDiagnostics.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Yes;
			this.btnDiagnostics.Size = new System.Drawing.Size(97, 70);
			this.btnDiagnostics.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.No;
			this.btnDiagnostics.SplitDistance = 0;
			this.btnDiagnostics.TabIndex = 47;
			this.btnDiagnostics.Text = "Diagnostics";
			this.btnDiagnostics.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.btnDiagnostics.Title = "";
			this.toolTip.SetToolTip(this.btnDiagnostics, "Generates diagnostic information to send to Briradex or distributors.");
			this.btnDiagnostics.UseVisualStyleBackColor = true;
			this.btnDiagnostics.Click += new System.EventHandler(this.generateDiagnosticsInformationToolStripMenuItem_Click);
			// 
			// btnDongleServer
			// 
			this.btnDongleServer.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
			this.btnDongleServer.BackColor = System.Drawing.Color.Transparent;
			this.btnDongleServer.ColorBase = System.Drawing.Color.Teal;
			this.btnDongleServer.ColorBaseStroke = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(0)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
			this.btnDongleServer.ColorOn = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(214)))), ((int)(((byte)(78)))));
			this.btnDongleServer.ColorOnStroke = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(177)))), ((int)(((byte)(118)))));
			this.btnDongleServer.ColorPress = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.btnDongleServer.ColorPressStroke = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.btnDongleServer.FadingSpeed = 0;
			this.btnDongleServer.FlatAppearance.BorderSize = 0;
			this.btnDongleServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDongleServer.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDongleServer.ForeColor = System.Drawing.Color.Black;
			this.btnDongleServer.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.Center;
			this.btnDongleServer.ImageIndex = 2;
			this.btnDongleServer.ImageList = this.toolbarImages32;
			this.btnDongleServer.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Top;
			this.btnDongleServer.ImageOffset = 5;
			this.btnDongleServer.IsPressed = false;
			this.btnDongleServer.KeepPress = false;
			this.btnDongleServer.Location = new System.Drawing.Point(188, 3);
			this.btnDongleServer.MaxImageSize = new System.Drawing.Point(32, 32);
			this.btnDongleServer.MenuPos = new System.Drawing.Point(0, 0);
			this.btnDongleServer.Name = "btnDongleServer";
			this.btnDongleServer.Radius = 10;
			this.btnDongleServer.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Yes;
			this.btnDongleServer.Size = new System.Drawing.Size(97, 70);
			this.btnDongleServer.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.No;
			this.btnDongleServer.SplitDistance = 5;
			this.btnDongleServer.TabIndex = 46;
			this.btnDongleServer.Text = "Dongle (VLM) Server";
			this.btnDongleServer.Title = "";
			this.toolTip.SetToolTip(this.btnDongleServer, "Configures current computer to act as a server for distributing the licenses.");
			this.btnDongleServer.UseVisualStyleBackColor = true;
			this.btnDongleServer.Click += new System.EventHandler(this.dongleVLMServerToolStripMenuItem_Click);
			// 
			// btnDongle
			// 
			this.btnDongle.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
			this.btnDongle.BackColor = System.Drawing.Color.Transparent;
			this.btnDongle.ColorBase = System.Drawing.Color.Teal;
			this.btnDongle.ColorBaseStroke = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(0)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
			this.btnDongle.ColorOn = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(214)))), ((int)(((byte)(78)))));
			this.btnDongle.ColorOnStroke = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(177)))), ((int)(((byte)(118)))));
			this.btnDongle.ColorPress = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.btnDongle.ColorPressStroke = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.btnDongle.FadingSpeed = 0;
			this.btnDongle.FlatAppearance.BorderSize = 0;
			this.btnDongle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDongle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDongle.ForeColor = System.Drawing.Color.Black;
			this.btnDongle.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.Center;
			this.btnDongle.ImageIndex = 0;
			this.btnDongle.ImageList = this.toolbarImages32;
			this.btnDongle.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Top;
			this.btnDongle.ImageOffset = 5;
			this.btnDongle.IsPressed = false;
			this.btnDongle.KeepPress = false;
			this.btnDongle.Location = new System.Drawing.Point(97, 3);
			this.btnDongle.MaxImageSize = new System.Drawing.Point(32, 32);
			this.btnDongle.MenuPos = new System.Drawing.Point(0, 0);
			this.btnDongle.Name = "btnDongle";
			this.btnDongle.Radius = 10;
			this.btnDongle.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Yes;
			this.btnDongle.Size = new System.Drawing.Size(91, 70);
			this.btnDongle.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.No;
			this.btnDongle.SplitDistance = 0;
			this.btnDongle.TabIndex = 44;
			this.btnDongle.Text = "Dongle (VLM)";
			this.btnDongle.Title = "";
			this.toolTip.SetToolTip(this.btnDongle, "Activates the product using the provided dongle (dongle must be connected to the" +
				" computer).");
			this.btnDongle.UseVisualStyleBackColor = true;
			this.btnDongle.Click += new System.EventHandler(this.usingDongleVLMToolStripMenuItem_Click);
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.toolStrip);
			this.pnlMain.Controls.Add(this.pvMain);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(3, 85);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(530, 431);
			this.pnlMain.TabIndex = 4;
			// 
			// toolStrip
			// 
			this.toolStrip.BackColor = System.Drawing.Color.Transparent;
			this.toolStrip.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.btnRemove,
            this.btnRefresh});
			this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
			this.toolStrip.Location = new System.Drawing.Point(506, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(24, 431);
			this.toolStrip.Stretch = true;
			this.toolStrip.TabIndex = 3;
			this.toolStrip.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
			// 
			// btnAdd
			// 
			this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnAdd.Image = global::Neurotec.ActivationWizardDotNet.Properties.Resources.Add;
			this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(21, 20);
			this.btnAdd.ToolTipText = "Adds existing license to the list.";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnRemove.Image = global::Neurotec.ActivationWizardDotNet.Properties.Resources.Remove;
			this.btnRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(21, 20);
			this.btnRemove.ToolTipText = "Removes the license from the list and phisically deletes it.";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnRefresh.Image = global::Neurotec.ActivationWizardDotNet.Properties.Resources.Refresh;
			this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(21, 20);
			this.btnRefresh.ToolTipText = "Refreshes the license list and validates licenses.";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// pvMain
			// 
			this.pvMain.AllowDrop = true;
			this.pvMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pvMain.BackColor = System.Drawing.Color.White;
			this.pvMain.DongleList = null;
			this.pvMain.Location = new System.Drawing.Point(3, 0);
			this.pvMain.Name = "pvMain";
			this.pvMain.ProductListOwner = null;
			this.pvMain.Size = new System.Drawing.Size(500, 431);
			this.pvMain.TabIndex = 2;
			this.pvMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.pvMain_DragDrop);
			this.pvMain.DragEnter += new System.Windows.Forms.DragEventHandler(this.pvMain_DragEnter);
			// 
			// bwLicenseValidator
			// 
			this.bwLicenseValidator.WorkerReportsProgress = true;
			this.bwLicenseValidator.WorkerSupportsCancellation = true;
			// 
			// bwDongleEnumerator
			// 
			this.bwDongleEnumerator.WorkerSupportsCancellation = true;
			this.bwDongleEnumerator.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwDongleEnumerator_DoWork);
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Information";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Multiselect = true;
			this.openFileDialog.Title = "Add license file ...";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.OverwritePrompt = false;
			this.saveFileDialog.Title = "Save license file ...";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(776, 565);
			this.Controls.Add(this.tlpMain);
			this.Controls.Add(this.menuStatus);
			this.Controls.Add(this.mainMenu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.mainMenu;
			this.MinimumSize = new System.Drawing.Size(780, 240);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "activatorName";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.menuStatus.ResumeLayout(false);
			this.menuStatus.PerformLayout();
			this.tlpMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.pnlLeft.ResumeLayout(false);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbPgIsRunning)).EndInit();
			this.pnlUp.ResumeLayout(false);
			this.pnlMain.ResumeLayout(false);
			this.pnlMain.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.MenuStrip msMainMenu;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.StatusStrip menuStatus;
		private System.Windows.Forms.TableLayoutPanel tlpMain;
		private System.Windows.Forms.Panel pnlLeft;
		private System.Windows.Forms.ToolStripMenuItem tsmSettings;
		private System.Windows.Forms.ToolStripMenuItem proxyForActivationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem activationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem usingDongleVLMToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem serialToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem dongleVLMServerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dongleVLMClientToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem diagnosticsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem generateDiagnosticsInformationToolStripMenuItem;
		private System.Windows.Forms.ToolStripStatusLabel tslblStatus;
		private System.Windows.Forms.ToolStripProgressBar tsProgressNar;
		private System.ComponentModel.BackgroundWorker bwLicenseValidator;
		private System.ComponentModel.BackgroundWorker bwDongleEnumerator;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.PictureBox pbPgIsRunning;
		private System.Windows.Forms.Label lblPgIsRunning;
		private System.Windows.Forms.Panel pnlUp;
		private System.Windows.Forms.PictureBox pictureBox1;
		private RibbonStyle.RibbonMenuButton btnDongle;
		private System.Windows.Forms.ToolTip toolTip;
		private RibbonStyle.RibbonMenuButton btnDiagnostics;
		private RibbonStyle.RibbonMenuButton btnDongleServer;
		private RibbonStyle.RibbonMenuButton btnDongleClient;
		private System.Windows.Forms.Button btnStartStop;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.RichTextBox tbPgsInfo;
		private System.Windows.Forms.ImageList toolbarImages32;
		private RibbonStyle.RibbonMenuButton btnSingle;
		private System.Windows.Forms.Panel pnlMain;
		private ProductView pvMain;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton btnAdd;
		private System.Windows.Forms.ToolStripButton btnRemove;
		private System.Windows.Forms.ToolStripButton btnRefresh;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
	}
}
