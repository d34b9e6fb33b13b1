/*
 * The page and the main form share one NLicenseList, reached only through LockProductList. Every
 * lock here is paired with UnlockProductList in a finally block, so an exception cannot leave the
 * list locked. Each list item keeps its NLicense in Tag. Later code finds licenses through that
 * reference, and Remove, Next and LicenseExists read it back by casting. SerialActivationForm gets
 * this page and can call LicenseExists and AddLicense on it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Neurotec.Licensing.Domain.Misc;
using Wizard.UI;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages.SingleComputerLicenses
{
	/// <summary>
	/// Lists the licenses of the main form's product list. The checked ones become the LicenseFile
	/// entries of the shared NPgdSingle on Next. Licenses can be added from a file, activated with a
	/// serial number or removed here, and each change goes to the main form's list as well.
	/// </summary>
	public class LicenseManagementPage : InternalWizardPage
	{
		#region Fields

		/// <summary>
		/// Null when the parameterless constructor is used, and every main-form call below checks
		/// for that first.
		/// </summary>
		private readonly MainForm _form;
		/// <summary>
		/// Never null, because the constructor falls back to a new NPgdSingle, so Next and Remove
		/// can always write to it.
		/// </summary>
		private readonly NPgdSingle _data;

		private System.ComponentModel.IContainer components;
		private Label label1;
		private ListView lvLicenses;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private Button btnAdd;
		private Button btnRemove;
		private Button btnActivate;
		private ToolTip toolTip;
		private OpenFileDialog openFileDialog;
		private ErrorProvider errorProvider;

		#endregion

		#region Auto-generated code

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
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.lvLicenses = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnActivate = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// Banner
			// 
			this.Banner.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Banner.Size = new System.Drawing.Size(513, 64);
			this.Banner.Subtitle = "In this step you choose the licenses the activation service will use...";
			this.Banner.Title = "Single PC license management";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(489, 31);
			this.label1.TabIndex = 0;
			this.label1.Text = "Check the licenses the activation service should use. Add an existing license file or activate a new one with a serial number.";
			// 
			// lvLicenses
			// 
			this.lvLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lvLicenses.CheckBoxes = true;
			this.lvLicenses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.errorProvider.SetIconAlignment(this.lvLicenses, System.Windows.Forms.ErrorIconAlignment.TopLeft);
			this.lvLicenses.FullRowSelect = true;
			this.lvLicenses.GridLines = true;
			this.lvLicenses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvLicenses.HideSelection = false;
			this.lvLicenses.Location = new System.Drawing.Point(15, 106);
			this.lvLicenses.Name = "lvLicenses";
			this.lvLicenses.Size = new System.Drawing.Size(486, 212);
			this.lvLicenses.TabIndex = 1;
			this.toolTip.SetToolTip(this.lvLicenses, "Checked licenses are used by the activation service.");
			this.lvLicenses.UseCompatibleStateImageBehavior = false;
			this.lvLicenses.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "License";
			this.columnHeader1.Width = 150;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Product";
			this.columnHeader2.Width = 90;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Path";
			this.columnHeader3.Width = 240;
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnAdd.Location = new System.Drawing.Point(15, 327);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(104, 23);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "&Add existing...";
			this.toolTip.SetToolTip(this.btnAdd, "Adds a license file to the list.");
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRemove.Location = new System.Drawing.Point(125, 327);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "&Remove";
			this.toolTip.SetToolTip(this.btnRemove, "Removes the selected licenses and deletes their files.");
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnActivate
			// 
			this.btnActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnActivate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnActivate.Location = new System.Drawing.Point(367, 327);
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.Size = new System.Drawing.Size(134, 23);
			this.btnActivate.TabIndex = 4;
			this.btnActivate.Text = "Activate &new...";
			this.toolTip.SetToolTip(this.btnActivate, "Activates a new license with a serial number.");
			this.btnActivate.UseVisualStyleBackColor = true;
			this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Information";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = string.Format("License files|*.{0}|All files|*.*", NLicense.Extension);
			this.openFileDialog.RestoreDirectory = true;
			this.openFileDialog.Title = "Add license file ...";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// LicenseManagementPage
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.btnActivate);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lvLicenses);
			this.Controls.Add(this.label1);
			this.Name = "LicenseManagementPage";
			this.Size = new System.Drawing.Size(513, 365);
			this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.LicenseManagementPage_WizardNext);
			this.SetActive += new System.ComponentModel.CancelEventHandler(this.LicenseManagementPage_SetActive);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.lvLicenses, 0);
			this.Controls.SetChildIndex(this.btnAdd, 0);
			this.Controls.SetChildIndex(this.btnRemove, 0);
			this.Controls.SetChildIndex(this.btnActivate, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region Public constructors

		public LicenseManagementPage()
			: this(null, null)
		{
		}

		/// <summary>
		/// Without a main form the list starts empty. The licenses already in data are shown checked.
		/// </summary>
		public LicenseManagementPage(MainForm form, NPgdSingle data)
		{
			_form = form;
			_data = data ?? new NPgdSingle();

			InitializeComponent();

			if (_form != null)
			{
				// The product list stays locked while items are built, so it cannot change during
				// the loop.
				NLicenseList products = _form.LockProductList();
				try
				{
					lvLicenses.BeginUpdate();
					foreach (NLicense license in products)
					{
						// A license starts checked when its path is already in data, compared
						// without regard to case, so "C:\A.lic" matches "c:\a.lic".
						AddItem(license, _data.Licenses.Exists(path => string.Equals(path, license.Path, StringComparison.OrdinalIgnoreCase)));
					}
					lvLicenses.EndUpdate();
				}
				finally
				{
					_form.UnlockProductList();
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Tells whether a license for the product of the id's serial number is listed.
		/// </summary>
		public bool LicenseExists(NHardwareId id)
		{
			// Any missing link in the id's chain answers false rather than throwing.
			if (id == null || id.SerialNumber == null || id.SerialNumber.LicenseName == null)
			{
				return false;
			}
			foreach (ListViewItem item in lvLicenses.Items)
			{
				NLicense license = (NLicense)item.Tag;
				// Listed licenses without a serial number are skipped, and only LicenseName is
				// compared, so a license with another path but the same name counts as existing.
				if (license.SerialNumber != null && id.SerialNumber.LicenseName.Equals(license.SerialNumber.LicenseName))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Saves an activated license into the program folder and lists it here and in the main
		/// form. False when the user declined to save it.
		/// </summary>
		public bool AddLicense(NLicense license)
		{
			// Nothing is listed anywhere unless the save step succeeds.
			if (!ProjectSettings.SaveActivatedLicenseToStandardFolder(license))
			{
				return false;
			}
			// The main form's list is updated first, then this page's list, where the new license
			// is shown checked.
			AddToProductList(license);
			AddItem(license, true);
			return true;
		}

		#endregion

		#region Private methods

		private void AddItem(NLicense license, bool isChecked)
		{
			ListViewItem item = new ListViewItem(license.LicenseName);
			item.SubItems.Add(license.ProductType.ToString());
			item.SubItems.Add(license.Path);
			item.Tag = license;
			item.Checked = isChecked;
			lvLicenses.Items.Add(item);
		}

		private void AddToProductList(NLicense license)
		{
			if (_form == null)
			{
				return;
			}
			NLicenseList products = _form.LockProductList();
			try
			{
				products.Add(license);
			}
			finally
			{
				_form.UnlockProductList();
			}
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Adds the file through the main form's Add, then lists what that added.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			openFileDialog.InitialDirectory = Utilities.GetCurrentApplicationLocation();
			// Without a main form the dialog is never shown, because the file is loaded through
			// the form's AddInternal.
			if (_form == null || openFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			try
			{
				_form.AddInternal(openFileDialog.FileName);
				NLicenseList products = _form.LockProductList();
				try
				{
					foreach (NLicense license in products)
					{
						// Tag is compared by reference, so a product is added only if no item
						// already holds that same object. Each license AddInternal brought in
						// appears once and starts checked.
						if (!lvLicenses.Items.Cast<ListViewItem>().Any(item => item.Tag == license))
						{
							AddItem(license, true);
						}
					}
				}
				finally
				{
					_form.UnlockProductList();
				}
				// A successful add clears the "no license" error left by a refused Next.
				errorProvider.SetError(lvLicenses, string.Empty);
			}
			catch (Exception ex)
			{
				Utilities.ShowError("Failed to add license to list. Reason: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Like the main form's Remove: the selected licenses leave both lists and their files are
		/// deleted after a question.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (lvLicenses.SelectedItems.Count == 0)
			{
				Utilities.ShowInformation("Please select the licenses to remove.");
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (ListViewItem item in lvLicenses.SelectedItems)
			{
				sb.AppendLine(string.Format("- {0}", ((NLicense)item.Tag).Path));
			}
			if (!Utilities.ShowQuestion("Are you sure you want to delete these licenses:\r\n{0}?", sb.ToString()))
			{
				return;
			}
			// The selection is copied to an array first, because removing items from the list view
			// changes SelectedItems while the loop runs.
			ListViewItem[] items = new ListViewItem[lvLicenses.SelectedItems.Count];
			lvLicenses.SelectedItems.CopyTo(items, 0);
			try
			{
				foreach (ListViewItem item in items)
				{
					NLicense license = (NLicense)item.Tag;
					if (_form != null)
					{
						NLicenseList products = _form.LockProductList();
						try
						{
							products.Remove(license);
						}
						finally
						{
							_form.UnlockProductList();
						}
					}
					// The steps run in order: product list, data, file, then list item. If
					// File.Delete throws, that license has already left the product list and data
					// but stays in the view, and the remaining items are not processed.
					_data.Licenses.Remove(license.Path);
					File.Delete(license.Path);
					lvLicenses.Items.Remove(item);
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError("Failed to remove one or more licenses from the list. Reason: {0}", ex.Message);
			}
		}

		private void btnActivate_Click(object sender, EventArgs e)
		{
			using (SerialActivationForm frm = new SerialActivationForm(this))
			{
				// The activation dialog calls back into this page, where a successful activation
				// goes through AddLicense.
				frm.ShowDialog();
			}
		}

		private void LicenseManagementPage_SetActive(object sender, CancelEventArgs e)
		{
			SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
		}

		/// <summary>
		/// The checked licenses replace data.Licenses. Next is refused while none is checked.
		/// </summary>
		private void LicenseManagementPage_WizardNext(object sender, WizardPageEventArgs e)
		{
			if (lvLicenses.CheckedItems.Count == 0)
			{
				errorProvider.SetError(lvLicenses, "No license is chosen. Please check at least one license.");
				Utilities.ShowInformation("No license is chosen. Please check at least one license.");
				// Cancel keeps the wizard on this page, and data.Licenses is left unchanged.
				e.Cancel = true;
				return;
			}
			errorProvider.SetError(lvLicenses, string.Empty);
			// data.Licenses is rebuilt from the checked items, so a license that was unchecked is
			// dropped from it.
			_data.Licenses.Clear();
			foreach (ListViewItem item in lvLicenses.CheckedItems)
			{
				_data.Licenses.Add(((NLicense)item.Tag).Path);
			}
		}

		#endregion
	}
}
