/*
 * Builds the diagnostics report with one licence file and one dongle file in the program folder,
 * checks each section and several entries, then copies the report to the clipboard. The
 * constructor narrows the shared ProjectSettings product folders to the program folder, so the
 * library entries come from there. Each button that raises a message box has its answer queued
 * just before the click, because the box is modal and the click handler does not return until it
 * closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet;
using Neurotec.ActivationWizardDotNet.Forms;
using Neurotec.LicenseCommon;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class DiagnosticsTests : IDisposable
	{
		private readonly ProgramFolder _folder;

		public DiagnosticsTests(ProgramFolder folder)
		{
			_folder = folder;
			// The ProjectSettings singleton lives for the whole test process, so it is cleared
			// first to leave the program folder as the only product folder searched.
			Singleton<ProjectSettings>.Instance.ProductFolders.Clear();
			Singleton<ProjectSettings>.Instance.ProductFolders.Add(_folder.Location);
		}

		/// <summary>
		/// The report holds every section: licences with their validity, dongles, the product check
		/// (every licence refused) and the libraries of the product folder; it is copied to the clipboard.
		/// </summary>
		[Fact]
		public void ReportCoversEverySectionAndIsCopied()
		{
			File.WriteAllText(_folder.PathOf("DiagnosedFace.lic"), ProgramFolder.StandardLicense(10000, 101, 4, "FaceExtractor", "Briradex Face Extractor"));
			File.WriteAllText(_folder.PathOf("tests.dongles"), "dongle 1300 4000000000\n102 Component 3\n");
			using (DiagnosticsForm form = new DiagnosticsForm())
			{
				form.Show();
				// The box must be answered before the click that opens it. "Yes" matches the
				// button whose text, with '&' removed, is exactly that word.
				MainWindow.AnswerNextMessageBox("Yes");
				MainWindow.Call(form, "btnGenerate_Click", null, EventArgs.Empty);

				string report = MainWindow.Field<RichTextBox>(form, "rtbCompInf").Text;
				foreach (string section in new[] { "General Information", "Running activation services", "License usage log file", "Installed runtimes",
					"IP Information", "Firewall Information", "Hardware Id", "License Information", "Dongle Information", "Product registration", "Log Information" })
				{
					Assert.Contains("============ " + section + " ============", report);
				}
				Assert.Contains("DiagnosedFace.lic\n  Type: Single PC license\n  Product: Briradex Face Extractor\n  Validity: Invalid", report);
				Assert.Contains("Dongle (Id: 1300), hardware id: 4000000000\n", report);
				Assert.Contains("  Briradex Fingerprint Matcher Component: 3\n", report);
				// "No" is the product-registration check for the same refused licence.
				Assert.Contains("  Briradex Face Extractor (SingleComputerLicense:FaceExtractor): No\n", report);
				Assert.Contains("  Neurotec.LicenseManager.dll (Managed)\n", report);
				Assert.Contains("  NCore.dll (Unmanaged)\n", report);
				Assert.Contains("    NLibraryInfo Activated: None\n", report);
				// No section of the report may have failed to collect its data.
				Assert.DoesNotContain("Failed:", report);

				// Copying shows a confirmation box, and "OK" answers it.
				MainWindow.AnswerNextMessageBox("OK");
				MainWindow.Call(form, "btnCopyToClipboard_Click", null, EventArgs.Empty);
				Assert.Contains("Briradex Fingerprint Matcher Component: 3", Clipboard.GetText());
			}
		}

		public void Dispose()
		{
			// Both files are shared names in the program folder. tests.dongles is also written by
			// StartTests, so it is removed to keep these dongles out of other tests.
			File.Delete(_folder.PathOf("DiagnosedFace.lic"));
			File.Delete(_folder.PathOf("tests.dongles"));
		}
	}
}
