using System;
using System.IO;
using System.Windows.Forms;
using Neurotec;
using Neurotec.ActivationWizardDotNet.Forms;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class DeactivationTests : IDisposable
	{
		private readonly ProgramFolder _folder;

		public DeactivationTests(ProgramFolder folder)
		{
			_folder = folder;
		}

		/// <summary>
		/// Ctrl+Shift+D in the main window opens the deactivation dialog. The licences of this
		/// computer are listed for deactivation, and a deactivation id is generated for a listed one
		/// only.
		/// </summary>
		[Fact]
		public void ListedLicenceGetsADeactivationId()
		{
			File.WriteAllText(_folder.PathOf("DeactivatedVoice.lic"), ProgramFolder.StandardLicense(10000, 104, 2, "VoiceMatcher", "Briradex Voice Matcher"));
			using (MainWindow window = new MainWindow())
			{
				Form shown = null;
				// The handler is queued before the key press and only ever sees modal forms. It
				// records the dialog and closes it so the key handler can return; returning true
				// stops the polling timer.
				MainWindow.HandleNextModal(open =>
				{
					shown = open;
					open.Close();
					return true;
				});
				window.Invoke("MainForm_KeyDown", window.Form, new KeyEventArgs(Keys.Control | Keys.Shift | Keys.D));
				Assert.IsType<DeactivationForm>(shown);
			}

			// Exactly one listed deactivation id must carry the long name of the licence written
			// above.
			NLicenseName name = Assert.Single(NHardwareId.GetDeactivationIds(), n => n.LongName == "Briradex Voice Matcher");
			NHardwareId id = NHardwareId.GenerateDeactivationId(name);
			// A deactivation id carries only the hardware part and no serial number.
			Assert.Null(id.SerialNumber);
			Assert.NotEmpty(id.Hardware);

			// This test writes no PalmprintMatcher licence, so the name is not listed and
			// generation must refuse it.
			NLicenseName unlisted = new NLicenseName(105, "PalmprintMatcher", "Briradex Palmprint Matcher", Neurotec.Licensing.NLicenseType.SingleComputer);
			Assert.Equal("Deactivation is not allowed for this id.", Assert.Throws<ArgumentException>(() => NHardwareId.GenerateDeactivationId(unlisted)).Message);
			Assert.True(name.CompareTo(unlisted) < 0);
		}

		public void Dispose()
		{
			// The file is removed so later tests in the collection do not list this licence.
			File.Delete(_folder.PathOf("DeactivatedVoice.lic"));
		}
	}
}
