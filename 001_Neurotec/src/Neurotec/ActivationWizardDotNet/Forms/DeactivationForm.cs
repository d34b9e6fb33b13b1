/*
 * On Load, the list box is filled with the license names from NHardwareId.GetDeactivationIds and
 * the first one is selected, which enables Generate through the selection handler. Generate turns
 * the selected name into a deactivation id and passes its text to a GenerateHardwareIdForm shown
 * modally. Errors from either call are shown to the user rather than thrown further.
 */
using System;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet.Forms.Pages.SingleComputerLicenses;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizardDotNet.Forms
{
	/// <summary>
	/// Lists the licenses of this computer that can be deactivated and generates the deactivation
	/// id of the chosen one, shown like a hardware id to be copied or saved and sent to the issuer.
	/// </summary>
	public class DeactivationForm : Form
	{
		private System.ComponentModel.IContainer components;
		private Label label1;
		private ListBox lbLicenses;
		private Button btnGenerate;
		private Button btnClose;
		private ToolTip toolTip;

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
				// If enumeration fails part-way, the names added so far stay in the list and can
				// still be selected.
				Utilities.ShowError(ex.Message);
			}
			if (lbLicenses.Items.Count > 0)
			{
				// Setting SelectedIndex raises SelectedIndexChanged, which enables btnGenerate.
				// With an empty list the button stays disabled, as the designer set it.
				lbLicenses.SelectedIndex = 0;
			}
		}

		private void lbLicenses_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnGenerate.Enabled = lbLicenses.SelectedItem != null;
		}

		private void btnGenerate_Click(object sender, EventArgs e)
		{
			NLicenseName licenseName = lbLicenses.SelectedItem as NLicenseName;
			if (licenseName == null)
			{
				return;
			}
			NHardwareId id;
			try
			{
				id = NHardwareId.GenerateDeactivationId(licenseName);
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex.Message);
				return;
			}
			// The using block disposes the child form as soon as its modal dialog closes.
			using (GenerateHardwareIdForm form = new GenerateHardwareIdForm { HardwareId = id.ToString(), Text = "Deactivation id" })
			{
				form.ShowDialog(this);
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
			this.btnClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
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
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(251, 158);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 3;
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
			// DeactivationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(338, 193);
			this.Controls.Add(this.btnClose);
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
