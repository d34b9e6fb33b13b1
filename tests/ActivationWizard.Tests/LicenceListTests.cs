using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CommonTools;
using Neurotec;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class LicenceListTests : IDisposable
	{
		private readonly ProgramFolder _folder;
		private readonly string _outside = Path.Combine(Path.GetTempPath(), "aw-tests-" + Guid.NewGuid().ToString("N"));

		public LicenceListTests(ProgramFolder folder)
		{
			_folder = folder;
			Directory.CreateDirectory(_outside);
		}

		/// <summary>
		/// A licence file added from another folder is copied into the program folder, checked online
		/// (the stand-in refuses it) and listed.
		/// </summary>
		[Fact]
		public void AddedLicenceIsCopiedCheckedAndListed()
		{
			string source = Path.Combine(_outside, "AddedIris.lic");
			File.WriteAllText(source, ProgramFolder.StandardLicense(10000, 103, 11, "IrisExtractor", "Briradex Iris Extractor"));
			using (MainWindow window = new MainWindow())
			{
				window.Invoke("AddInternal", source);

				NLicense added = Assert.Single(window.Form.LockProductList(), l => l.LicenseName == "AddedIris");
				window.Form.UnlockProductList();
				Assert.Equal(_folder.PathOf("AddedIris.lic"), added.Path);
				Assert.StartsWith("#10000 103 11 /IrisExtractor/ /Briradex Iris Extractor/", File.ReadAllText(added.Path));
				Assert.Equal(NIsValid.Invalid, added.CheckIsValid());
				Assert.Equal(NProductType.Iris, added.ProductType);
			}
		}

		/// <summary>
		/// The selected licence is deleted from the list and the disk after the question, and its
		/// group goes when it is left empty; Refresh rebuilds the list.
		/// </summary>
		[Fact]
		public void RemoveDeletesTheSelectedLicenceAndRefreshRebuildsTheList()
		{
			string voice = _folder.PathOf("RemovedVoice.lic");
			File.WriteAllText(voice, ProgramFolder.StandardLicense(10000, 104, 3, "VoiceMatcher", "Briradex Voice Matcher"));
			using (MainWindow window = new MainWindow())
			{
				TreeListView tree = window.ProductView.Tree;
				Assert.Equal(1, tree.Nodes.Count);

				// The licence row sits under its group row: click it as a user would.
				int header = (int)typeof(TreeListView).GetProperty("HeaderHeight", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree, null);
				int row = (int)typeof(TreeListView).GetProperty("RowHeight", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree, null);
				MainWindow.Call(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 60, header + row + row / 2, 0));
				Assert.Equal(voice, ((NLicense)tree.NodesSelection[0].Tag).Path);

				MainWindow.AnswerNextMessageBox("Yes");
				window.Invoke("btnRemove_Click", null, EventArgs.Empty);

				Assert.False(File.Exists(voice));
				Assert.Empty(window.Form.LockProductList());
				window.Form.UnlockProductList();
				Assert.Equal(0, window.ProductView.Tree.Nodes.Count);

				string face = _folder.PathOf("RefreshedFace.lic");
				File.WriteAllText(face, ProgramFolder.StandardLicense(10000, 101, 5, "FaceExtractor", "Briradex Face Extractor"));
				window.Form.LockProductList().Add(NLicense.CreateLicense(face));
				window.Form.UnlockProductList();
				window.Invoke("btnRefresh_Click", null, EventArgs.Empty);
				Assert.Equal(1, window.ProductView.Tree.Nodes.Count);
			}
		}

		public void Dispose()
		{
			foreach (string name in new[] { "AddedIris.lic", "RemovedVoice.lic", "RefreshedFace.lic" })
				File.Delete(_folder.PathOf(name));
			Directory.Delete(_outside, true);
		}
	}
}
