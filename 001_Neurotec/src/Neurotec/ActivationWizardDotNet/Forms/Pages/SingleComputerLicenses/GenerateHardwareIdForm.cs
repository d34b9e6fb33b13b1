/*
 * A small dialog that shows the HardwareId text read-only and lets the user copy it to the
 * clipboard or write it to a file. Close carries DialogResult.Cancel and is both the accept and
 * cancel button, so Enter and Esc both dismiss the form.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.SingleComputerLicenses
{
	/// <summary>
	/// Shows a generated hardware id read-only, so that it can be copied or saved to a file and
	/// activated elsewhere.
	/// </summary>
	public class GenerateHardwareIdForm : Form
	{
		#region Fields

		private System.ComponentModel.IContainer components;
		private Label lblId;
		private TextBox tbId;
		private Button btnCopy;
		private Button btnSave;
		private Button btnClose;
		private ToolTip toolTip;
		private SaveFileDialog saveFileDialog;

		#endregion

		public GenerateHardwareIdForm()
		{
			InitializeComponent();
		}

		#region Public properties

		/// <summary>
		/// Reads and writes the text box directly, so the value shown is the value that is copied
		/// or saved.
		/// </summary>
		public string HardwareId
		{
			get { return tbId.Text; }
			set { tbId.Text = value; }
		}

		#endregion

		#region Event handlers

		private void btnCopy_Click(object sender, EventArgs e)
		{
			// Clipboard.SetText throws on an empty string, so an empty id is skipped without a
			// message.
			if (HardwareId.Length == 0)
			{
				return;
			}
			Clipboard.SetText(HardwareId);
			Utilities.ShowInformation("Hardware id copied to clipboard.");
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Cancelling the dialog writes nothing, and the default extension and filter come from
			// NHardwareId.Extension.
			if (saveFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			try
			{
				// The file holds only the id text, and any write failure is reported with its
				// message instead of being thrown.
				File.WriteAllText(saveFileDialog.FileName, HardwareId);
				Utilities.ShowInformation("Hardware id saved to file.");
			}
			catch (Exception ex)
			{
				Utilities.ShowError("Failed to save hardware id. Reason: {0}", ex.Message);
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

		private void InitializeComponent()
		{
			this.components = new Container();
			this.lblId = new Label();
			this.tbId = new TextBox();
			this.btnCopy = new Button();
			this.btnSave = new Button();
			this.btnClose = new Button();
			this.toolTip = new ToolTip(this.components);
			this.saveFileDialog = new SaveFileDialog();
			this.SuspendLayout();
			// 
			// lblId
			// 
			this.lblId.AutoSize = true;
			this.lblId.Location = new System.Drawing.Point(9, 12);
			this.lblId.Name = "lblId";
			this.lblId.Size = new System.Drawing.Size(74, 13);
			this.lblId.TabIndex = 0;
			this.lblId.Text = "Generated ID:";
			// 
			// tbId
			// 
			this.tbId.BackColor = System.Drawing.Color.White;
			this.tbId.Location = new System.Drawing.Point(12, 28);
			this.tbId.Multiline = true;
			this.tbId.Name = "tbId";
			this.tbId.ReadOnly = true;
			this.tbId.ScrollBars = ScrollBars.Vertical;
			this.tbId.Size = new System.Drawing.Size(314, 120);
			this.tbId.TabIndex = 1;
			this.toolTip.SetToolTip(this.tbId, "Hardware id generated for the serial number.");
			// 
			// btnCopy
			// 
			this.btnCopy.Location = new System.Drawing.Point(12, 157);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(75, 23);
			this.btnCopy.TabIndex = 2;
			this.btnCopy.Text = "C&opy";
			this.toolTip.SetToolTip(this.btnCopy, "Copies the hardware id to clipboard.");
			this.btnCopy.UseVisualStyleBackColor = true;
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(93, 157);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "&Save...";
			this.toolTip.SetToolTip(this.btnSave, "Saves the hardware id to file.");
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(251, 157);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "&Close";
			this.toolTip.SetToolTip(this.btnClose, "Closes this form.");
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Information";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = NHardwareId.Extension;
			this.saveFileDialog.Filter = string.Format("Id files|*.{0}|All files|*.*", NHardwareId.Extension);
			this.saveFileDialog.RestoreDirectory = true;
			this.saveFileDialog.Title = "Save hardware id to file ...";
			// 
			// GenerateHardwareIdForm
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(338, 192);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.tbId);
			this.Controls.Add(this.lblId);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GenerateHardwareIdForm";
			this.ShowInTaskbar = false;
			this.Text = "Hardware id";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
