/*
 * A modal dialog whose public properties read and write the check box and text boxes directly, so
 * a caller sets them before ShowDialog and reads them back after an OK result. The constructor and
 * every change of the check box call ToggleFields, which enables or disables the four text boxes
 * together. Because btnOk has no DialogResult of its own, a failed address check leaves the form
 * open. Cancel closes through its DialogResult without running any check.
 */
using System;
using System.Windows.Forms;

namespace Neurotec.ActivationWizardDotNet.Forms
{
	/// <summary>
	/// Proxy settings for the online services. The fields are editable only while the proxy is on,
	/// and OK refuses a proxy address that is not an absolute http address.
	/// </summary>
	public class ConnectionSettingsForm : Form
	{
		private System.ComponentModel.IContainer components;
		private CheckBox cbUseProxy;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private TextBox tbAddress;
		private TextBox tbDomain;
		private TextBox tbUsername;
		private TextBox tbPassword;
		private Button btnOk;
		private Button btnCancel;
		private ToolTip toolTip;
		private ErrorProvider errorProvider;

		public ConnectionSettingsForm()
		{
			InitializeComponent();
			// This runs after InitializeComponent so the boxes start disabled, matching the
			// unchecked box. Setting ProxyEnabled later to a different value raises
			// CheckedChanged, which syncs them again.
			ToggleFields(cbUseProxy.Checked);
		}

		#region Public properties

		public bool ProxyEnabled
		{
			get { return cbUseProxy.Checked; }
			set { cbUseProxy.Checked = value; }
		}

		public string ProxyAddress
		{
			get { return tbAddress.Text; }
			set { tbAddress.Text = value; }
		}

		public string ProxyDomain
		{
			get { return tbDomain.Text; }
			set { tbDomain.Text = value; }
		}

		public string ProxyUsername
		{
			get { return tbUsername.Text; }
			set { tbUsername.Text = value; }
		}

		public string ProxyPassword
		{
			get { return tbPassword.Text; }
			set { tbPassword.Text = value; }
		}

		#endregion

		#region Event handlers

		private void ToggleFields(bool enabled)
		{
			tbAddress.Enabled = enabled;
			tbDomain.Enabled = enabled;
			tbUsername.Enabled = enabled;
			tbPassword.Enabled = enabled;
		}

		private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
		{
			ToggleFields(cbUseProxy.Checked);
			// Clears an error left by a failed OK, so the icon does not stay after the proxy is
			// switched off or on.
			errorProvider.SetError(tbAddress, string.Empty);
		}

		/// <summary>
		/// The settings build the proxy with new Uri(ProxyAddress), so only an absolute http
		/// address passes while the proxy is on.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (cbUseProxy.Checked)
			{
				Uri uri;
				// An empty box gets its own message before TryCreate, which would reject it as
				// well.
				if (tbAddress.Text.Length == 0)
				{
					errorProvider.SetError(tbAddress, "Proxy address is not specified. Please specify proxy address...");
					tbAddress.Focus();
					return;
				}
				if (!Uri.TryCreate(tbAddress.Text, UriKind.Absolute, out uri) || uri.Scheme != Uri.UriSchemeHttp)
				{
					errorProvider.SetError(tbAddress, "Invalid proxy address. Please enter an address like http://proxy:8080/ and retry.");
					tbAddress.Focus();
					return;
				}
			}
			// This is also reached with the proxy off, where the address is never checked, so a
			// leftover icon is cleared before closing.
			errorProvider.SetError(tbAddress, string.Empty);
			DialogResult = DialogResult.OK;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Auto-generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cbUseProxy = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tbAddress = new System.Windows.Forms.TextBox();
			this.tbDomain = new System.Windows.Forms.TextBox();
			this.tbUsername = new System.Windows.Forms.TextBox();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// cbUseProxy
			// 
			this.cbUseProxy.AutoSize = true;
			this.cbUseProxy.Location = new System.Drawing.Point(12, 12);
			this.cbUseProxy.Name = "cbUseProxy";
			this.cbUseProxy.Size = new System.Drawing.Size(72, 17);
			this.cbUseProxy.TabIndex = 0;
			this.cbUseProxy.Text = "&Use proxy";
			this.toolTip.SetToolTip(this.cbUseProxy, "Connects to the online services through a proxy server.");
			this.cbUseProxy.UseVisualStyleBackColor = true;
			this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(27, 44);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Address:";
			// 
			// tbAddress
			// 
			this.errorProvider.SetIconAlignment(this.tbAddress, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
			this.tbAddress.Location = new System.Drawing.Point(96, 41);
			this.tbAddress.Name = "tbAddress";
			this.tbAddress.Size = new System.Drawing.Size(196, 20);
			this.tbAddress.TabIndex = 2;
			this.toolTip.SetToolTip(this.tbAddress, "Proxy server address, for example http://proxy:8080/");
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(27, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(46, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Domain:";
			// 
			// tbDomain
			// 
			this.tbDomain.Location = new System.Drawing.Point(96, 67);
			this.tbDomain.Name = "tbDomain";
			this.tbDomain.Size = new System.Drawing.Size(196, 20);
			this.tbDomain.TabIndex = 4;
			this.toolTip.SetToolTip(this.tbDomain, "Domain of the proxy user (optional).");
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(27, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(58, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Username:";
			// 
			// tbUsername
			// 
			this.tbUsername.Location = new System.Drawing.Point(96, 93);
			this.tbUsername.Name = "tbUsername";
			this.tbUsername.Size = new System.Drawing.Size(196, 20);
			this.tbUsername.TabIndex = 6;
			this.toolTip.SetToolTip(this.tbUsername, "Proxy user name; leave empty when the proxy needs no credentials.");
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(27, 122);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Password:";
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(96, 119);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(196, 20);
			this.tbPassword.TabIndex = 8;
			this.toolTip.SetToolTip(this.tbPassword, "Proxy user password.");
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(202, 155);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 9;
			this.btnOk.Text = "&OK";
			this.toolTip.SetToolTip(this.btnOk, "Saves the proxy settings.");
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(283, 155);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "&Cancel";
			this.toolTip.SetToolTip(this.btnCancel, "Closes this form without saving.");
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Information";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// ConnectionSettingsForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(370, 190);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.tbUsername);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbDomain);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbAddress);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbUseProxy);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectionSettingsForm";
			this.ShowInTaskbar = false;
			this.Text = "Connection settings";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
