/*
 * Lets the user enter or load a serial number, generate a hardware ID from it, and activate a
 * license online for that ID. The activated license is handed to a LicenseManagementPage. Leaving
 * the text box or loading a file parses the serial with NSerialNumber.Validate, then
 * TryValidateSerial checks it online in a BusyForm task and sets _allowActivation. Generation runs
 * in a second busy task, and Activate is enabled only if it succeeds and _allowActivation is true.
 * On successful activation the license is added to the callback page and the form closes. Editing
 * the serial after a status is shown discards the ID and license.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet.Properties;
using Neurotec.Gui;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.SingleComputerLicenses
{
	public class SerialActivationForm : Form
	{
		#region Fields

		/// <summary>
		/// Receives the activated license and is asked whether one already exists for the generated
		/// ID; the public constructor rejects null.
		/// </summary>
		private readonly LicenseManagementPage _callbackpage;

		/// <summary>
		/// Set only by a successful generation; ToggleConrols and each new generation reset it to
		/// null.
		/// </summary>
		private NHardwareId _generatedId;
		/// <summary>
		/// Starts false on every TryValidateSerial call; btnGenerate_Click copies it into
		/// btnActivate.Enabled, so a serial that fails the online check can still produce an ID but
		/// cannot be activated.
		/// </summary>
		private bool _allowActivation;
		private NSerialNumber _serialNumber;
		private NLicense _license;
		/// <summary>
		/// True once the current serial has parsed and its online check has run, whatever that
		/// check's outcome; it lets btnGenerate_Click skip repeating both.
		/// </summary>
		private bool _serialValidated;

		private readonly Bitmap _bmpOk = Resources.Ok16;
		private readonly Bitmap _bmpBad = Resources.Bad16;

		private System.ComponentModel.IContainer components;
		private GroupBox gbGeneratedId;
		private PictureBox pbLic1;
		private PictureBox pbID1;
		private Label lblLicExtractor;
		private Button btnView;
		private Button btnActivate;
		private Label lblIDExtractor;
		private GroupBox gbSerial;
		private Button btnLoadFromFile;
		private Label lblSerial1;
		private TextBox tbSerial;
		private GroupBox gbGenNumber;
		private Button btnGenerate;
		private ToolTip toolTip;
		private Button btnClose;
		private OpenFileDialog openFileDialog;
		private ErrorProvider errorProvider;
		private Label lblStatus;
		#endregion

		/// <summary>
		/// Both action buttons start disabled and both icons show failure; the white background of
		/// the shared bitmaps is made transparent once here.
		/// </summary>
		private SerialActivationForm()
		{
			InitializeComponent();

			btnActivate.Enabled = false;
			btnView.Enabled = false;
			_bmpOk.MakeTransparent(Color.White);
			_bmpBad.MakeTransparent(Color.White);
			pbID1.Image = pbLic1.Image = _bmpBad;
		}

		public SerialActivationForm(LicenseManagementPage callbackPage)
			: this()
		{
			if (callbackPage == null)
			{
				throw new ArgumentNullException(string.Empty);
			}
			_callbackpage = callbackPage;
		}

		/// <summary>
		/// With false it also clears the status and disables View and Activate. Either way it marks
		/// both icons bad and drops the ID and license, so a new serial never reuses them.
		/// </summary>
		private void ToggleConrols(bool enabled)
		{
			if (!enabled) lblStatus.Text = string.Empty;
			if (!enabled)
			{
				btnActivate.Enabled = false;
				btnView.Enabled = false;
			}
			pbID1.Image = pbLic1.Image = _bmpBad;
			_generatedId = null;
			_license = null;
		}

		public void TryValidateSerial()
		{
			_allowActivation = false;
			toolTip.SetToolTip(lblStatus, string.Empty);
			lblStatus.Text = string.Empty;
			lblStatus.ForeColor = Color.Black;

			try
			{
				// The worker's result is cast to EConnectionStatus below, and any value other than
				// Ok is reported as no connection.
				RunWorkerCompletedEventArgs e = BusyForm.RunLongTask("Validating serial number ...", ValidateSerial_DoWork, false, _serialNumber);
				if (e.Error != null)
				{
					lblStatus.ForeColor = Color.Red;
					lblStatus.Text = @"Online validation failed.";
					toolTip.SetToolTip(lblStatus, (e.Error.Message));
					if (btnActivate.Enabled)
					{
						btnActivate.Enabled = false;
					}
				}
				else if ((Neurotec.LicenseCommon.Connection.EConnectionStatus) (e.Result) == Neurotec.LicenseCommon.Connection.EConnectionStatus.Ok)
				{
					lblStatus.Text = string.Format("Distributor: {0} SerialNumber: {1} Product name: {2}", _serialNumber.Distributor != null ? (_serialNumber.Distributor.Id.ToString()) : "N/A", _serialNumber.SequenceNumber,
						(_serialNumber.LicenseName != null ? _serialNumber.LicenseName.LongName : "N/A"));
					// A serial with no distributor, or with distributor Id 10000, may activate
					// directly; any other distributor must also permit online activation.
					if (_serialNumber.Distributor != null && _serialNumber.Distributor.Id != 10000)
					{
						if (!_serialNumber.IsOnlineActivationPermitted())
						{
							Utilities.ShowInformation(string.Format("This serial number can not be activated online.{0}In order to activate it, please contact the company which issued it.", Environment.NewLine));
						}
						else
						{
							_allowActivation = true;
						}
					}
					else
					{
						_allowActivation = true;
					}
				}
				else
				{
					lblStatus.ForeColor = Color.Red;
					lblStatus.Text = @"No internet connection detected.";
					if (btnActivate.Enabled)
					{
						btnActivate.Enabled = false;
					}
				}
			}
			catch (Exception ex)
			{
				// Errors raised outside the worker, or while reading its result, are shown in a
				// message box as well as the status tooltip.
				Utilities.ShowError(string.Format("{0}", ex.Message));
				lblStatus.ForeColor = Color.Red;
				lblStatus.Text = @"Online validation failed.";
				toolTip.SetToolTip(lblStatus, ex.Message);
			}
		}

		/// <summary>
		/// The button has CausesValidation false, so clicking it does not first fire
		/// tbSerial_Validating for the old text.
		/// </summary>
		private void btnLoadFromFile1_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}

            string serialText;
			try
			{
				serialText = File.ReadAllText(openFileDialog.FileName);
			}
			catch
			{
				Utilities.ShowError("Failed to read file. File does not exist..");
				ToggleConrols(false);
				return;
			}

			_serialValidated = false;
			_serialNumber = NSerialNumber.Validate(serialText);

			if (_serialNumber == null)
			{
				Utilities.ShowError("Provided serial number is invalid. Please check the serial number and retry.");
				ToggleConrols(false);
				return;
			}
			errorProvider.SetError(tbSerial, string.Empty);
			ToggleConrols(true);
			// Assigning the text raises tbSerial_TextChanged, which may clear the status, so
			// TryValidateSerial must run after this assignment for its status to remain visible.
			tbSerial.Text = _serialNumber.SerialNumber;
			TryValidateSerial();
			_serialValidated = true;
		}

		/// <summary>
		/// The serial arrives as the task argument; an exception thrown here comes back through the
		/// completed args' Error.
		/// </summary>
		private static void GenerateHardwareId_DoWork(object sender, DoWorkEventArgs e)
		{
			var serial = (NSerialNumber)e.Argument;
			e.Result = NHardwareId.GenerateHardwareId(serial);
		}

		/// <summary>
		/// Also called directly by tbSerial_Validating. If the serial is not yet marked validated,
		/// it repeats the parse and online check before generating.
		/// </summary>
		private void btnGenerate_Click(object sender, EventArgs e)
		{
			if (!_serialValidated)
			{
				_serialNumber = NSerialNumber.Validate(tbSerial.Text);
				if (_serialNumber == null)
				{
					errorProvider.SetError(tbSerial, "Provided serial number is invalid. Please check the serial number and retry.");
					ToggleConrols(false);
					return;
				}
				errorProvider.SetError(tbSerial, "");
				ToggleConrols(true);
				TryValidateSerial();
			}

			try
			{
				// Cleared first so that a failed generation does not leave the previous ID behind.
				_license = null;
				_generatedId = null;
				RunWorkerCompletedEventArgs result = BusyForm.RunLongTask("Generating hardware id ...", GenerateHardwareId_DoWork, false, _serialNumber);
				if (result.Error != null)
				{
					Utilities.ShowError("Failed to generate Id. Please check if you entered serial number correctly");
				}
				else
				{
					_generatedId = (NHardwareId)result.Result;
					// Activate follows the online check, while View is allowed for any generated
					// ID; the license icon resets because the new ID has no license yet.
					btnActivate.Enabled = _allowActivation;
					btnView.Enabled = true;
					pbID1.Image = _bmpOk;
					pbLic1.Image = _bmpBad;
				}
			}
			catch (Exception)
			{
				Utilities.ShowError("Failed to generate Id. Please check if you entered serial number correctly");
			}
		}

		private void btnView_Click(object sender, EventArgs e)
		{
			if (_generatedId != null)
			{
				using (var form = new GenerateHardwareIdForm { HardwareId = _generatedId.Hardware })
				{
					form.ShowDialog();
				}
			}
			else
			{
				btnView.Enabled = false;
			}
		}

		/// <summary>
		/// UpdateInfo's return value becomes the result that TryValidateSerial compares with
		/// EConnectionStatus.Ok.
		/// </summary>
		private static void ValidateSerial_DoWork(object sender, DoWorkEventArgs e)
		{
			var serial = ((NSerialNumber) (e.Argument));
			e.Result = serial.UpdateInfo();
		}

		/// <summary>
		/// Calls NStandardLicense.Activate up to twice and reports progress 50 before the retry. If
		/// both attempts return null, the second exception is thrown and reaches btnActivate_Click
		/// as result.Error. This is the only worker that reports progress, and the only task
		/// started with the third argument true.
		/// </summary>
		private static void ActivateLicense_DoWork(object sender, DoWorkEventArgs e)
		{
			var worker = sender as BackgroundWorker;
			var id = ((NHardwareId) (e.Argument));
			Exception exception;
			NLicense license = NStandardLicense.Activate(id, out exception);
			if (license == null)
			{
				if (worker != null)
				{
					worker.ReportProgress(50, "Failed. Retrying ...");
				}
				license = NStandardLicense.Activate(id, out exception);
				if (license == null)
				{
					throw exception;
				}
			}
			e.Result = license;
		}

		/// <summary>
		/// Asks for confirmation when a license already exists, with the second button as the
		/// default. The form closes only when the callback page accepts the license; otherwise it
		/// stays open with the license icon green.
		/// </summary>
		private void btnActivate_Click(object sender, EventArgs e)
		{
			try
			{
				if (_callbackpage.LicenseExists(_generatedId))
				{
					if (!Utilities.ShowQuestion("This product is already activated on this computer. Are you sure you want to continue?", MessageBoxDefaultButton.Button2))
					{
						return;
					}
				}
				RunWorkerCompletedEventArgs result = BusyForm.RunLongTask("Activating ...", ActivateLicense_DoWork, true, _generatedId);
				if (result.Error != null)
				{
					Utilities.ShowError(result.Error.Message);
					pbLic1.Image = _bmpBad;
				}
				else
				{
					_license = (NLicense)result.Result;
					if (_license != null)
					{
						Utilities.ShowInformation("License generated successfully.");
						pbLic1.Image = _bmpOk;

						if (_callbackpage != null)
						{
							if (_callbackpage.AddLicense(_license))
							{
								Utilities.ShowInformation(string.Format("License successfully added to list.{0}{0}Please, do not forget to back-up the license file!!!", Environment.NewLine));
								Close();
							}
							else
							{
								Utilities.ShowInformation("Failed to add license to list.");
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex.Message);
				pbLic1.Image = _bmpBad;
			}
		}

		/// <summary>
		/// On a valid serial, runs the online check and then generates the ID immediately;
		/// btnGenerate_Click skips revalidation because _serialValidated is already true. The event
		/// is never cancelled, so focus leaves even on invalid text.
		/// </summary>
		private void tbSerial_Validating(object sender, CancelEventArgs e)
		{
			_serialValidated = false;
			_serialNumber = NSerialNumber.Validate(tbSerial.Text);

			if (_serialNumber == null)
			{
				errorProvider.SetError(tbSerial, "Provided serial number is invalid. Please check the serial number and retry.");
				ToggleConrols(false);
				return;
			}
			errorProvider.SetError(tbSerial, string.Empty);
			ToggleConrols(true);
			TryValidateSerial();
			_serialValidated = true;
			btnGenerate_Click(sender, EventArgs.Empty);
		}

		/// <summary>
		/// An empty status means there is nothing to discard, so typing does nothing until a status
		/// has been shown; the first edit after that resets the state.
		/// </summary>
		private void tbSerial_TextChanged(object sender, EventArgs e)
		{
			if (lblStatus.Text == string.Empty)
			{
				return;
			}
			lblStatus.Text = string.Empty;
			ToggleConrols(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// btnLoadFromFile and btnClose have CausesValidation false, so clicking them skips
		/// tbSerial_Validating; btnClose is also the form's CancelButton, so Escape triggers it.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SerialActivationForm));
            this.gbGeneratedId = new GroupBox();
            this.pbLic1 = new PictureBox();
            this.pbID1 = new PictureBox();
            this.lblLicExtractor = new Label();
            this.btnView = new Button();
            this.btnActivate = new Button();
            this.lblIDExtractor = new Label();
            this.gbSerial = new GroupBox();
            this.btnLoadFromFile = new Button();
            this.lblSerial1 = new Label();
            this.tbSerial = new TextBox();
            this.gbGenNumber = new GroupBox();
            this.lblStatus = new Label();
            this.btnGenerate = new Button();
            this.toolTip = new ToolTip(this.components);
            this.btnClose = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.errorProvider = new ErrorProvider(this.components);
            this.gbGeneratedId.SuspendLayout();
            ((ISupportInitialize)(this.pbLic1)).BeginInit();
            ((ISupportInitialize)(this.pbID1)).BeginInit();
            this.gbSerial.SuspendLayout();
            this.gbGenNumber.SuspendLayout();
            ((ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // gbGeneratedId
            // 
            this.gbGeneratedId.Controls.Add(this.pbLic1);
            this.gbGeneratedId.Controls.Add(this.pbID1);
            this.gbGeneratedId.Controls.Add(this.lblLicExtractor);
            this.gbGeneratedId.Controls.Add(this.btnView);
            this.gbGeneratedId.Controls.Add(this.btnActivate);
            this.gbGeneratedId.Controls.Add(this.lblIDExtractor);
            this.gbGeneratedId.Location = new System.Drawing.Point(9, 141);
            this.gbGeneratedId.Name = "gbGeneratedId";
            this.gbGeneratedId.Size = new System.Drawing.Size(317, 88);
            this.gbGeneratedId.TabIndex = 2;
            this.gbGeneratedId.TabStop = false;
            this.gbGeneratedId.Text = "Activation Status";
            // 
            // pbLic1
            // 
            this.pbLic1.Location = new System.Drawing.Point(120, 50);
            this.pbLic1.Name = "pbLic1";
            this.pbLic1.Size = new System.Drawing.Size(32, 23);
            this.pbLic1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbLic1.TabIndex = 8;
            this.pbLic1.TabStop = false;
            // 
            // pbID1
            // 
            this.pbID1.Location = new System.Drawing.Point(120, 21);
            this.pbID1.Name = "pbID1";
            this.pbID1.Size = new System.Drawing.Size(32, 23);
            this.pbID1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbID1.TabIndex = 3;
            this.pbID1.TabStop = false;
            // 
            // lblLicExtractor
            // 
            this.lblLicExtractor.AutoSize = true;
            this.lblLicExtractor.Location = new System.Drawing.Point(20, 55);
            this.lblLicExtractor.Name = "lblLicExtractor";
            this.lblLicExtractor.Size = new System.Drawing.Size(94, 13);
            this.lblLicExtractor.TabIndex = 1;
            this.lblLicExtractor.Text = "License activated:";
            // 
            // btnView
            // 
            this.btnView.Enabled = false;
            this.btnView.Location = new System.Drawing.Point(202, 21);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(104, 23);
            this.btnView.TabIndex = 3;
            this.btnView.Text = "&View ID";
            this.toolTip.SetToolTip(this.btnView, "Shows generated id to the user.");
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnActivate
            // 
            this.btnActivate.Enabled = false;
            this.btnActivate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnActivate.ForeColor = System.Drawing.Color.Red;
            this.btnActivate.Location = new System.Drawing.Point(202, 50);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(104, 23);
            this.btnActivate.TabIndex = 2;
            this.btnActivate.Text = "&Activate online";
            this.toolTip.SetToolTip(this.btnActivate, "Activates generated id online.");
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // lblIDExtractor
            // 
            this.lblIDExtractor.AutoSize = true;
            this.lblIDExtractor.Location = new System.Drawing.Point(20, 26);
            this.lblIDExtractor.Name = "lblIDExtractor";
            this.lblIDExtractor.Size = new System.Drawing.Size(74, 13);
            this.lblIDExtractor.TabIndex = 0;
            this.lblIDExtractor.Text = "Generated ID:";
            // 
            // gbSerial
            // 
            this.gbSerial.Controls.Add(this.btnLoadFromFile);
            this.gbSerial.Controls.Add(this.lblSerial1);
            this.gbSerial.Controls.Add(this.tbSerial);
            this.gbSerial.Location = new System.Drawing.Point(9, 12);
            this.gbSerial.Name = "gbSerial";
            this.gbSerial.Size = new System.Drawing.Size(317, 65);
            this.gbSerial.TabIndex = 0;
            this.gbSerial.TabStop = false;
            this.gbSerial.Text = "Enter serial no. received from Examplesoft or distr.";
            // 
            // btnLoadFromFile
            // 
            this.btnLoadFromFile.CausesValidation = false;
            this.btnLoadFromFile.Location = new System.Drawing.Point(275, 31);
            this.btnLoadFromFile.Name = "btnLoadFromFile";
            this.btnLoadFromFile.Size = new System.Drawing.Size(31, 20);
            this.btnLoadFromFile.TabIndex = 2;
            this.btnLoadFromFile.Text = "...";
            this.toolTip.SetToolTip(this.btnLoadFromFile, "Opens Open File Dialog, so that file with serial number could be loaded.");
            this.btnLoadFromFile.UseVisualStyleBackColor = true;
            this.btnLoadFromFile.Click += new System.EventHandler(this.btnLoadFromFile1_Click);
            // 
            // lblSerial1
            // 
            this.lblSerial1.AutoSize = true;
            this.lblSerial1.Location = new System.Drawing.Point(6, 16);
            this.lblSerial1.Name = "lblSerial1";
            this.lblSerial1.Size = new System.Drawing.Size(56, 13);
            this.lblSerial1.TabIndex = 0;
            this.lblSerial1.Text = "Serial No.:";
            // 
            // tbSerial
            // 
            this.errorProvider.SetIconAlignment(this.tbSerial, ErrorIconAlignment.MiddleLeft);
            this.tbSerial.Location = new System.Drawing.Point(23, 31);
            this.tbSerial.Name = "tbSerial";
            this.tbSerial.Size = new System.Drawing.Size(246, 20);
            this.tbSerial.TabIndex = 1;
            this.tbSerial.TextChanged += new System.EventHandler(this.tbSerial_TextChanged);
            this.tbSerial.Validating += new CancelEventHandler(this.tbSerial_Validating);
            // 
            // gbGenNumber
            // 
            this.gbGenNumber.Controls.Add(this.lblStatus);
            this.gbGenNumber.Controls.Add(this.btnGenerate);
            this.gbGenNumber.Location = new System.Drawing.Point(9, 83);
            this.gbGenNumber.Name = "gbGenNumber";
            this.gbGenNumber.Size = new System.Drawing.Size(317, 52);
            this.gbGenNumber.TabIndex = 1;
            this.gbGenNumber.TabStop = false;
            this.gbGenNumber.Text = "Generate ID from serial number";
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(9, 16);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(216, 30);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(231, 19);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(75, 23);
            this.btnGenerate.TabIndex = 0;
            this.btnGenerate.Text = "&Generate";
            this.toolTip.SetToolTip(this.btnGenerate, "Generates  id for the provided serial.");
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ToolTipIcon = ToolTipIcon.Info;
            this.toolTip.ToolTipTitle = "Information";
            // 
            // btnClose
            // 
            this.btnClose.CausesValidation = false;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(251, 235);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "&Close";
            this.toolTip.SetToolTip(this.btnClose, "Closes this form.");
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Text files|*.txt|All files|*.*";
            this.openFileDialog.RestoreDirectory = true;
            this.openFileDialog.Title = "Load serial number file ...";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // SerialActivationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(338, 272);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gbGeneratedId);
            this.Controls.Add(this.gbSerial);
            this.Controls.Add(this.gbGenNumber);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerialActivationForm";
            this.ShowInTaskbar = false;
            this.Text = "Activate a new license";
            this.gbGeneratedId.ResumeLayout(false);
            this.gbGeneratedId.PerformLayout();
            ((ISupportInitialize)(this.pbLic1)).EndInit();
            ((ISupportInitialize)(this.pbID1)).EndInit();
            this.gbSerial.ResumeLayout(false);
            this.gbSerial.PerformLayout();
            this.gbGenNumber.ResumeLayout(false);
            ((ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
