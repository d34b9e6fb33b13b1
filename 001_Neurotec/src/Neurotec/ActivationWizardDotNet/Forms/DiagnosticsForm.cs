/*
 * Builds a diagnostics report about licensing and the local environment and shows it in a
 * read-only rich text box that the user can copy or save. The product folder list in
 * ProjectSettings is shared state: the constructor loads it into the combo box, and Add and Remove
 * change both together so that they stay aligned by index. Generate runs bwDiagnostics_DoWork
 * through BusyForm.RunLongTask, adds the log section, and then colours keywords. Each report
 * section is wrapped by EnvelopeString. The license list built during the work is released
 * afterwards in Generate's finally block if the user agreed to the activation check.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using Neurotec.Gui;
using Neurotec.Licensing;

namespace Neurotec.ActivationWizardDotNet.Forms
{
	public class DiagnosticsForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnSaveCompInfToClipbrd;
		private System.Windows.Forms.Button btnSaveCompInfToFile;
		private System.Windows.Forms.GroupBox gbUp;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox gpDown;
		private System.Windows.Forms.RichTextBox rtbCompInf;
		private System.Windows.Forms.Button btnGenerate;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label label3;
		private ContextMenuStrip contextMenu;
		private ToolTip toolTip;
		private ToolStripMenuItem copyToolStripMenuItem;
		private SaveFileDialog saveFileDialog;
		private Button btnRemove;
		private Button btnAdd;
		private ComboBox cbFolders;
		private FolderBrowserDialog folderBrowserDialog;
		
		public DiagnosticsForm()
		{
			InitializeComponent();
			// The combo items are added in list order, so combo index i matches list index i;
			// btnRemove_Click depends on this.
			List<string> folders = LicenseCommon.Singleton<ProjectSettings>.Instance.ProductFolders;
			// With no folders, the combo and Remove are disabled, so Remove cannot act on an empty
			// selection; btnAdd_Click enables them again.
			if (folders.Count == 0)
			{
				cbFolders.Enabled = false;
				btnRemove.Enabled = false;
			}
			else
			{
				// BeginUpdate and EndUpdate stop the combo from redrawing during the bulk add;
				// index 0 is valid here because the list is known to be non-empty.
				cbFolders.BeginUpdate();
				foreach (string folder in folders)
				{
					cbFolders.Items.Add(folder);
				}
				cbFolders.SelectedIndex = 0;
				cbFolders.EndUpdate();
			}
		}

		private void btnSaveToFile_Click(object sender, EventArgs e)
		{
			// This gives the filter "Txt files|*.txt|All files|*.*", with .txt offered first.
			saveFileDialog.Filter = String.Format("Txt files|{0}|All files|*.*", "*.txt");
			if (saveFileDialog.ShowDialog() != DialogResult.OK)
				return;
			StreamWriter tw = new StreamWriter(saveFileDialog.FileName);
			string tmpString = rtbCompInf.Text;
			// RichTextBox.Text separates lines with "\n" only, so each one is changed to
			// Environment.NewLine before writing; on Windows the saved file gets "\r\n" line
			// endings.
			tmpString = tmpString.Replace("\n", Environment.NewLine);
			tw.Write(tmpString);
			tw.Close();
			Licensing.Domain.Misc.Utilities.ShowInformation("File saved. Please email this file to Neurotechnology or your distributor.");
		}

		/// <summary>
		/// Shared by the context menu item (Ctrl+C) and the clipboard button, and it applies the
		/// same line-ending conversion as the file save.
		/// </summary>
		private void CopyText()
		{
			Clipboard.SetText(rtbCompInf.Text.Replace("\n", Environment.NewLine));
			Licensing.Domain.Misc.Utilities.ShowInformation(
				"Text copied. Please email this text to Neurotechnology or your distributor.");
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CopyText();
		}

		private void btnCopyToClipboard_Click(object sender, EventArgs e)
		{
			CopyText();
		}
		
		private void btnGenerate_Click(object sender, EventArgs e)
		{
			// Becomes true only if the user answers yes. It then controls both the activation
			// check inside the worker and the license release in the finally block.
			bool releaseLicense = false;
			if (Licensing.Domain.Misc.Utilities.ShowQuestion(
				String.Format("Should {0} check product activation?", Licensing.Domain.Misc.Utilities.GetCurrentApplicationName()))
				)
			{
				releaseLicense = true;
			}
			try
			{
				string newLine = Environment.NewLine;
				Licensing.Domain.Misc.Utilities.WriteToLog("Diagnostics generation started.");
				// bwDiagnostics_DoWork casts e.Argument to bool, which matches the releaseLicense
				// value given here, and it returns the report through Result.
				RunWorkerCompletedEventArgs e2 = BusyForm.RunLongTask("Please wait... this operation could take up to 10 minutes..",
					"Generating diagnostics ...",
					bwDiagnostics_DoWork, true, releaseLicense);
				Licensing.Domain.Misc.Utilities.WriteToLog("Diagnostics was generated.");

				string data = (string)e2.Result;
				// The log is read on this thread after the worker finishes. If reading fails, a
				// "Failed:" section with a Base64-encoded stack trace is added instead of dropping
				// the whole report.
				try
				{
					data += this.EnvelopeString("Log Information",
						String.Format("{0}{1}{0}", newLine, Licensing.Domain.Misc.Utilities.ReadLog()));
				}
				catch (Exception exc)
				{
					data += this.EnvelopeString("Log Information",
						"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
				}
				// Text must be assigned before the DoBold calls, because they style text already
				// in the box; assigning Text again afterwards would discard the colours.
				rtbCompInf.Text = data;
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Error", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Failed", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, " Yes", Color.Green);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, " No,", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, ": No", Color.Red, 1);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, " No ", Color.Red);
				// The match strings are built from NIsValid's enum names, for example "Validity: "
				// followed by the name of NIsValid.Valid, so they follow whatever names the enum
				// defines.
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Validity: " + Enum.GetName(typeof(NIsValid), NIsValid.Valid), Color.Green);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Validity: " + Enum.GetName(typeof(NIsValid), NIsValid.Invalid), Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Validity: " + Enum.GetName(typeof(NIsValid), NIsValid.NotDefined), Color.Blue);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Visual C++ Runtime not detected!", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "No pgs are running!", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "NLibraryInfo Activated", Color.Black);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Running activation services:", Color.Black);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Configuration file (pgd.conf):", Color.Black);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Activation service log file (pgd.log):", Color.Black);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "No activation services are running!", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Error retrieving data.", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Neurotechnology Activation Service (PC)", Color.Green);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Neurotechnology Activation Service (OLD)", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "Neurotechnology Activation Service (Trial)", Color.Red);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "PG started.", Color.Green);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "PG stopped", Color.Green);
				Neurotec.LicenseCommon.Diagnostics.DoBold(rtbCompInf, "pgd.log file not found!", Color.Red);
			}
			catch (Exception ex)
			{
				// Any failure in generation or highlighting ends up here. If it happens before the
				// assignment above, the box keeps its previous text.
				string errorMsg = String.Format("Failed to generate diagnostic information.{0}Reason: {1}",
					Environment.NewLine, ex.Message);
				Licensing.Domain.Misc.Utilities.ShowError(errorMsg);
			}
			finally
			{
				// This runs after both success and failure. It releases the licenses in
				// LicenseCommon.Diagnostics.LicenseToOntain, a list that bwDiagnostics_DoWork
				// rebuilt during this run.
				if (releaseLicense)
					LicenseCommon.Diagnostics.ReleaseAllLicenses(LicenseCommon.Diagnostics.LicenseToOntain);
			}
		}

		private void bwDiagnostics_DoWork(object sender, DoWorkEventArgs e)
		{
			// Unboxing throws if the caller passed anything other than a bool as the argument.
			bool releaseLicense = (bool)e.Argument;
			string newLine = Environment.NewLine;
			string data = string.Empty;
			// sender may not be a BackgroundWorker, so every ReportProgress call is guarded and
			// the method can also run without progress reporting.
			BackgroundWorker worker = sender as BackgroundWorker;
			if (worker != null)
			{
				worker.ReportProgress(0, "Collecting general information...");
			}
			// The list is rebuilt on each run and holds every license name except output licenses.
			// It is stored statically so that GetComponentInformation and Generate's finally block
			// use the same set.
			LicenseCommon.Diagnostics.LicenseToOntain = new NLicenseNameList();
			foreach (var licenseName in NLicenseNameList.GetLicenseNameList())
			{
				if (licenseName.LicenseType != NLicenseType.OutputLicense)
				{
					LicenseCommon.Diagnostics.LicenseToOntain.Add(licenseName);
				}
			}
	
			//General Info
			try
			{
				// The format produces: newline, general info, newline, "<application name>
				// location: <path>", then two newlines. Every section sits in its own try block,
				// so a failure records "Failed:" and the remaining sections still run.
				data += this.EnvelopeString("General Information", String.Format("{0}{1}{0}{2} location: {3}{0}{0}", newLine,
					LicenseCommon.Diagnostics.GetGeneralInformation(),
					Licensing.Domain.Misc.Utilities.GetCurrentApplicationName(),
					Licensing.Domain.Misc.Utilities.GetCurrentApplicationLocation()));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("General Information", "Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;
			//Run Info
			if (worker != null)
			{
				worker.ReportProgress(10, "Collecting pg information...");
			}
			try
			{
				bool pgFound;
				data += this.EnvelopeString("Running activation services",
					String.Format("{0}{1}{0}", newLine, LicenseCommon.Diagnostics.GetRunningPgsInfo(out pgFound)));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("Running activation services",
					String.Format("Failed:{0}{1}{2}{3}{0}", newLine, exc.Message, newLine, Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace)));
			}
			data += newLine;
			//License usage log file
			try
			{
				// This is a relative path, so it resolves against the current working directory. A
				// missing file reports "Not found", and an existing empty file reports "Empty".
				string pgLogContent = File.Exists("LicenseUsage.log") ? File.ReadAllText("LicenseUsage.log") : "Not found" + newLine;
				data += this.EnvelopeString("License usage log file",
					String.Format("{0}{1}{0}", newLine, pgLogContent.Length == 0 ? "Empty" + newLine : pgLogContent));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("License usage log file",
					"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;

			//Runtimes Information
			if (worker != null)
			{
				worker.ReportProgress(20, "Collecting runtimes information...");
			}
			try
			{
				data += this.EnvelopeString("Installed runtimes",
					String.Format("{0}{1}{0}", newLine, LicenseCommon.Diagnostics.GetInstalledRuntimesInformation()));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("Installed runtimes",
					"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;
			//IP Information
			if (worker != null)
			{
				worker.ReportProgress(25, "Collecting IP information...");
			}
			try
			{
				data += this.EnvelopeString("IP Information",
					String.Format("{0}{1}{0}", newLine,
					LicenseCommon.Diagnostics.GetIpInformation()));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("IP Information",
					"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;
			//Firewall Information
			if (worker != null)
			{
				worker.ReportProgress(28, "Collecting firewall information...");
			}
			try
			{
				data += this.EnvelopeString("Firewall Information",
					String.Format("{0}{1}{0}", newLine, LicenseCommon.Diagnostics.GetFirewallInformation()));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("Firewall Information",
					"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;
			//Hardware Id
			if (worker != null)
			{
				worker.ReportProgress(30, "Generating hardware id...");
			}
			try
			{
				// A null HardwareId gives a fixed message instead of a NullReferenceException;
				// otherwise the Hardware value is passed through NLicense.SplittData.
				data += this.EnvelopeString("Hardware Id",
					String.Format("{0}{1}{0}{0}", newLine,
					(LicenseCommon.Singleton<ProjectSettings>.Instance.HardwareId != null ?
					NLicense.SplittData(LicenseCommon.Singleton<ProjectSettings>.Instance.HardwareId.Hardware) : "Unable to load hardware information")
					)
				);
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("Hardware Id",
					"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;
			//License Information
			if (worker != null)
			{
				worker.ReportProgress(40, "Collecting license information...");
			}
			try
			{
				data += this.EnvelopeString("License Information",
					String.Format("{0}{1}{0}", newLine,
					LicenseCommon.Diagnostics.GetLicenseInformation()));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("License Information",
					"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;
			//Dongle Information
			if (worker != null)
			{
				worker.ReportProgress(60, "Collecting dongle information...");
			}
			try
			{
				data += this.EnvelopeString("Dongle Information",
					String.Format("{0}{1}{0}", newLine, LicenseCommon.Diagnostics.GetDongleInformation()));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("Dongle Information",
					"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;
			//Product Information
			if (worker != null)
			{
				worker.ReportProgress(80, "Checking product registration...");
			}
			try
			{
				// ToArray copies the folder list as the user left it in the combo, and
				// releaseLicense decides whether registration is checked with activation.
				data += this.EnvelopeString("Product registration",
					String.Format("{0}{1}{0}", newLine,
					LicenseCommon.Diagnostics.GetComponentInformation(
						LicenseCommon.Singleton<ProjectSettings>.Instance.ProductFolders.ToArray(), LicenseCommon.Diagnostics.LicenseToOntain, releaseLicense)));
			}
			catch (Exception exc)
			{
				data += this.EnvelopeString("Product registration",
					"Failed:" + newLine + exc.Message + newLine + Neurotec.LicenseCommon.Diagnostics.EncodeBase64(exc.StackTrace) + newLine);
			}
			data += newLine;
			if (worker != null)
			{
				worker.ReportProgress(100, "Finishing...");
			}
			// This string comes back to btnGenerate_Click as e2.Result.
			e.Result = data;
		}
	
		/// <summary>
		/// Wraps content between a header line and a footer line of '='. For example, "IP
		/// Information" gives a 40-character header; with Windows "\r\n" the data length is 42, so
		/// the loop writes 41 '=' characters, one more than the visible header. Every caller in
		/// this file ends its content with a newline, so the footer starts on its own line.
		/// </summary>
		private string EnvelopeString(string groupName, string stringToEnvelope)
		{
			string data = String.Format("============ {0} ============{1}", groupName, Environment.NewLine);
			String lineEnds = String.Empty;
			for (int i = 0; i < data.Length - 1; i++)
			{
				lineEnds += "=";
			}
			lineEnds += Environment.NewLine;
			data += stringToEnvelope;
			data += lineEnds;
			return data;
		}

		/// <summary>
		/// The same index is removed from both the combo and ProductFolders, which relies on them
		/// staying aligned as set up in the constructor and btnAdd_Click.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			int selectedIndex = cbFolders.SelectedIndex;
			// The range check skips removal when SelectedIndex is -1, meaning nothing is selected.
			if (selectedIndex >= 0 && selectedIndex < cbFolders.Items.Count)
			{
				cbFolders.Items.RemoveAt(selectedIndex);
				LicenseCommon.Singleton<ProjectSettings>.Instance.ProductFolders.RemoveAt(selectedIndex);
			}
			// After a removal, the last item is selected; when nothing is left, both controls are
			// disabled to match the constructor's empty state.
			if (cbFolders.Items.Count == 0)
			{
				btnRemove.Enabled = false;
				cbFolders.Enabled = false;
			}
			else
				cbFolders.SelectedIndex = cbFolders.Items.Count - 1;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			// The browser starts in the application's own location.
			folderBrowserDialog.SelectedPath = Licensing.Domain.Misc.Utilities.GetCurrentApplicationLocation();
			if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;
			// Contains compares exact path strings, so a path that differs only in case or a
			// trailing separator is added as a new entry.
			if (!cbFolders.Items.Contains(folderBrowserDialog.SelectedPath))
			{
				cbFolders.Items.Add(folderBrowserDialog.SelectedPath);
				LicenseCommon.Singleton<ProjectSettings>.Instance.ProductFolders.Add(folderBrowserDialog.SelectedPath);
				// The combo is disabled only when the list was empty, so the new item is selected
				// and the controls are enabled. Otherwise the current selection is left as it is.
				if (!cbFolders.Enabled)
				{
					cbFolders.SelectedItem = folderBrowserDialog.SelectedPath;
					cbFolders.Enabled = true;
					btnRemove.Enabled = true;
				}
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// When disposing is true, the components container is disposed, which holds the
			// tooltip and the context menu created with it.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosticsForm));
			this.label2 = new System.Windows.Forms.Label();
			this.btnSaveCompInfToClipbrd = new System.Windows.Forms.Button();
			this.btnSaveCompInfToFile = new System.Windows.Forms.Button();
			this.gbUp = new System.Windows.Forms.GroupBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.cbFolders = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gpDown = new System.Windows.Forms.GroupBox();
			this.btnGenerate = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.rtbCompInf = new System.Windows.Forms.RichTextBox();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.btnClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.gbUp.SuspendLayout();
			this.gpDown.SuspendLayout();
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.label2.Location = new System.Drawing.Point(6, 61);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(490, 35);
			this.label2.TabIndex = 10;
			this.label2.Text = "Please send the following information to Neurotechnology or your distributor if y" +
				"ou are having problems with SDK:";
			// 
			// btnSaveCompInfToClipbrd
			// 
			this.btnSaveCompInfToClipbrd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSaveCompInfToClipbrd.Location = new System.Drawing.Point(367, 281);
			this.btnSaveCompInfToClipbrd.Name = "btnSaveCompInfToClipbrd";
			this.btnSaveCompInfToClipbrd.Size = new System.Drawing.Size(129, 23);
			this.btnSaveCompInfToClipbrd.TabIndex = 8;
			this.btnSaveCompInfToClipbrd.Text = "Copy text to clipboard";
			this.toolTip.SetToolTip(this.btnSaveCompInfToClipbrd, "Copies diagnostics text to clipboard.");
			this.btnSaveCompInfToClipbrd.UseVisualStyleBackColor = true;
			this.btnSaveCompInfToClipbrd.Click += new System.EventHandler(this.btnCopyToClipboard_Click);
			// 
			// btnSaveCompInfToFile
			// 
			this.btnSaveCompInfToFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSaveCompInfToFile.Location = new System.Drawing.Point(263, 281);
			this.btnSaveCompInfToFile.Name = "btnSaveCompInfToFile";
			this.btnSaveCompInfToFile.Size = new System.Drawing.Size(98, 23);
			this.btnSaveCompInfToFile.TabIndex = 7;
			this.btnSaveCompInfToFile.Text = "Save text to file...";
			this.toolTip.SetToolTip(this.btnSaveCompInfToFile, "Save diagnostic text to file.");
			this.btnSaveCompInfToFile.UseVisualStyleBackColor = true;
			this.btnSaveCompInfToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
			// 
			// gbUp
			// 
			this.gbUp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gbUp.Controls.Add(this.btnRemove);
			this.gbUp.Controls.Add(this.btnAdd);
			this.gbUp.Controls.Add(this.cbFolders);
			this.gbUp.Controls.Add(this.label1);
			this.gbUp.Location = new System.Drawing.Point(12, 12);
			this.gbUp.Name = "gbUp";
			this.gbUp.Size = new System.Drawing.Size(504, 83);
			this.gbUp.TabIndex = 12;
			this.gbUp.TabStop = false;
			this.gbUp.Text = "Product folders";
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Image = global::Neurotec.ActivationWizardDotNet.Properties.Resources.Remove;
			this.btnRemove.Location = new System.Drawing.Point(472, 48);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(24, 23);
			this.btnRemove.TabIndex = 16;
			this.toolTip.SetToolTip(this.btnRemove, "Remove selected folder.");
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Image = global::Neurotec.ActivationWizardDotNet.Properties.Resources.Add;
			this.btnAdd.Location = new System.Drawing.Point(447, 48);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(24, 23);
			this.btnAdd.TabIndex = 15;
			this.toolTip.SetToolTip(this.btnAdd, "Add folder.");
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// cbFolders
			// 
			this.cbFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cbFolders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFolders.DropDownWidth = 600;
			this.cbFolders.FormattingEnabled = true;
			this.cbFolders.Location = new System.Drawing.Point(9, 50);
			this.cbFolders.Name = "cbFolders";
			this.cbFolders.Size = new System.Drawing.Size(432, 21);
			this.cbFolders.TabIndex = 14;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(6, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(485, 31);
			this.label1.TabIndex = 13;
			this.label1.Text = "In order for ActivationWizardDotNet to check whether installed products are activ" +
				"ated successfully, please add folders with Neurotechnology products to the list:" +
				"";
			// 
			// gpDown
			// 
			this.gpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gpDown.BackColor = System.Drawing.Color.Transparent;
			this.gpDown.Controls.Add(this.btnGenerate);
			this.gpDown.Controls.Add(this.label3);
			this.gpDown.Controls.Add(this.rtbCompInf);
			this.gpDown.Controls.Add(this.btnSaveCompInfToFile);
			this.gpDown.Controls.Add(this.btnSaveCompInfToClipbrd);
			this.gpDown.Controls.Add(this.label2);
			this.gpDown.Location = new System.Drawing.Point(12, 98);
			this.gpDown.Name = "gpDown";
			this.gpDown.Size = new System.Drawing.Size(504, 313);
			this.gpDown.TabIndex = 13;
			this.gpDown.TabStop = false;
			this.gpDown.Text = "Diagnostics";
			// 
			// btnGenerate
			// 
			this.btnGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGenerate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnGenerate.Location = new System.Drawing.Point(381, 19);
			this.btnGenerate.Name = "btnGenerate";
			this.btnGenerate.Size = new System.Drawing.Size(115, 29);
			this.btnGenerate.TabIndex = 0;
			this.btnGenerate.Text = "Generate";
			this.toolTip.SetToolTip(this.btnGenerate, "Generates diagnostics information.");
			this.btnGenerate.UseVisualStyleBackColor = true;
			this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.label3.Location = new System.Drawing.Point(6, 19);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(369, 29);
			this.label3.TabIndex = 12;
			this.label3.Text = "In order to generate the diagnostics information, please press \"Generate\" button:";
			// 
			// rtbCompInf
			// 
			this.rtbCompInf.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.rtbCompInf.ContextMenuStrip = this.contextMenu;
			this.rtbCompInf.Location = new System.Drawing.Point(9, 99);
			this.rtbCompInf.Name = "rtbCompInf";
			this.rtbCompInf.ReadOnly = true;
			this.rtbCompInf.Size = new System.Drawing.Size(487, 176);
			this.rtbCompInf.TabIndex = 11;
			this.rtbCompInf.Text = "";
			this.rtbCompInf.WordWrap = false;
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.Size = new System.Drawing.Size(150, 26);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnClose.Location = new System.Drawing.Point(441, 417);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 14;
			this.btnClose.Text = "Close";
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
			this.saveFileDialog.Title = "Save diagnostics to file ...";
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.Description = "Please select folder where Neurotechnology product is installed...";
			this.folderBrowserDialog.ShowNewFolderButton = false;
			// 
			// DiagnosticsForm
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(528, 449);
			this.Controls.Add(this.gpDown);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.gbUp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(536, 475);
			this.Name = "DiagnosticsForm";
			this.ShowInTaskbar = false;
			this.Text = "Diagnostics";
			this.gbUp.ResumeLayout(false);
			this.gpDown.ResumeLayout(false);
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
