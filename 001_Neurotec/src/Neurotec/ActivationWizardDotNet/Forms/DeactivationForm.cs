using System;
using System.IO;
using System.Windows.Forms;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizardDotNet.Forms
{
	/// <summary>
	/// Lists the licenses of this computer that can be deactivated and generates the deactivation
	/// id of the chosen one, to be copied or saved and sent to the issuer.
	/// </summary>
	public class DeactivationForm : Form
	{
		private System.ComponentModel.IContainer components;
		private Label label1;
		private ListBox lbLicenses;
		private Button btnGenerate;
		private Label label2;
		private TextBox tbId;
		private Button btnCopy;
		private Button btnSave;
		private Button btnClose;
		private ToolTip toolTip;
		private SaveFileDialog saveFileDialog;

		public DeactivationForm()
		{
			InitializeComponent();
		}

		#region Event handlers

		private void DeactivationForm_Load(object sender, EventArgs e)
		{
			try
			{
				foreach (NLicenseName licenseName in NHardwareId.GetDeactivationIds())
				{
					lbLicenses.Items.Add(licenseName);
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex.Message);
			}
			if (lbLicenses.Items.Count > 0)
			{
				lbLicenses.SelectedIndex = 0;
			}
		}

		private void lbLicenses_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnGenerate.Enabled = lbLicenses.SelectedItem != null;
			tbId.Text = string.Empty;
		}

		private void tbId_TextChanged(object sender, EventArgs e)
		{
			btnCopy.Enabled = btnSave.Enabled = tbId.Text.Length > 0;
		}

		private void btnGenerate_Click(object sender, EventArgs e)
		{
			NLicenseName licenseName = lbLicenses.SelectedItem as NLicenseName;
			if (licenseName == null)
			{
				return;
			}
			try
			{
				Cursor = Cursors.WaitCursor;
				tbId.Text = NHardwareId.GenerateDeactivationId(licenseName).ToString();
			}
			catch (Exception ex)
			{
				tbId.Text = string.Empty;
				Utilities.ShowError(ex.Message);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void btnCopy_Click(object sender, EventArgs e)
		{
			Clipboard.SetText(tbId.Text);
			Utilities.ShowInformation("Deactivation id copied to clipboard.");
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			if (saveFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			try
			{
				File.WriteAllText(saveFileDialog.FileName, tbId.Text);
				Utilities.ShowInformation("Deactivation id saved to file.");
			}
			catch (Exception ex)
			{
				Utilities.ShowError("Failed to save deactivation id. Reason: {0}", ex.Message);
			}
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
			this.label1 = new System.Windows.Forms.Label();
			this.lbLicenses = new System.Windows.Forms.ListBox();
			this.btnGenerate = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.tbId = new System.Windows.Forms.TextBox();
			this.btnCopy = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(214, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Licenses that can be deactivated on this PC:";
			// 
			// lbLicenses
			// 
			this.lbLicenses.FormattingEnabled = true;
			this.lbLicenses.Location = new System.Drawing.Point(12, 28);
			this.lbLicenses.Name = "lbLicenses";
			this.lbLicenses.Size = new System.Drawing.Size(314, 95);
			this.lbLicenses.TabIndex = 1;
			this.toolTip.SetToolTip(this.lbLicenses, "Please select the license to deactivate.");
			this.lbLicenses.SelectedIndexChanged += new System.EventHandler(this.lbLicenses_SelectedIndexChanged);
			// 
			// btnGenerate
			// 
			this.btnGenerate.Enabled = false;
			this.btnGenerate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnGenerate.Location = new System.Drawing.Point(251, 129);
			this.btnGenerate.Name = "btnGenerate";
			this.btnGenerate.Size = new System.Drawing.Size(75, 23);
			this.btnGenerate.TabIndex = 2;
			this.btnGenerate.Text = "&Generate";
			this.toolTip.SetToolTip(this.btnGenerate, "Generates the deactivation id of the selected license.");
			this.btnGenerate.UseVisualStyleBackColor = true;
			this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 139);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(84, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Deactivation ID:";
			// 
			// tbId
			// 
			this.tbId.BackColor = System.Drawing.Color.White;
			this.tbId.Location = new System.Drawing.Point(12, 158);
			this.tbId.Multiline = true;
			this.tbId.Name = "tbId";
			this.tbId.ReadOnly = true;
			this.tbId.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbId.Size = new System.Drawing.Size(314, 90);
			this.tbId.TabIndex = 4;
			this.toolTip.SetToolTip(this.tbId, "Deactivation id to send to the company which issued the license.");
			this.tbId.TextChanged += new System.EventHandler(this.tbId_TextChanged);
			// 
			// btnCopy
			// 
			this.btnCopy.Enabled = false;
			this.btnCopy.Location = new System.Drawing.Point(12, 257);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(75, 23);
			this.btnCopy.TabIndex = 5;
			this.btnCopy.Text = "C&opy";
			this.toolTip.SetToolTip(this.btnCopy, "Copies the deactivation id to clipboard.");
			this.btnCopy.UseVisualStyleBackColor = true;
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(93, 257);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.TabIndex = 6;
			this.btnSave.Text = "&Save...";
			this.toolTip.SetToolTip(this.btnSave, "Saves the deactivation id to file.");
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(251, 257);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "&Close";
			this.toolTip.SetToolTip(this.btnClose, "Closes this form.");
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Information";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = NHardwareId.Extension;
			this.saveFileDialog.Filter = string.Format("Id files|*.{0}|All files|*.*", NHardwareId.Extension);
			this.saveFileDialog.RestoreDirectory = true;
			this.saveFileDialog.Title = "Save deactivation id to file ...";
			// 
			// DeactivationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(338, 292);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.tbId);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnGenerate);
			this.Controls.Add(this.lbLicenses);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeactivationForm";
			this.ShowInTaskbar = false;
			this.Text = "License deactivation";
			this.Load += new System.EventHandler(this.DeactivationForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
