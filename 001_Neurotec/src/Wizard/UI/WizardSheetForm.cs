using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Wizard.Controls;


namespace Wizard.UI
{
	/// <summary>
	/// The wizard window: shows its <see cref="Pages"/> one at a time above a bar of Back, Next,
	/// Finish and Cancel buttons
	/// </summary>
	public class WizardSheetForm : Form
	{
		private readonly List<WizardPage> _pages = new List<WizardPage>();
		private WizardPage _activePage;
		private Panel buttonPanel;
		private EtchedLine etchedLine;
		private Button backButton;
		protected Button nextButton;
		private Button finishButton;
		private Button cancelButton;

		/// <summary>
		/// The buttons are made here, before a derived sheet's InitializeComponent uses
		/// <see cref="nextButton"/>
		/// </summary>
		public WizardSheetForm()
		{
			buttonPanel = new Panel();
			etchedLine = new EtchedLine();
			backButton = new Button();
			nextButton = new Button();
			finishButton = new Button();
			cancelButton = new Button();
			buttonPanel.SuspendLayout();
			SuspendLayout();

			buttonPanel.Size = new Size(284, 46);

			etchedLine.Dock = DockStyle.Top;
			etchedLine.Edge = EtchEdge.Top;
			etchedLine.Height = 8;

			backButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			backButton.Location = new Point(37, 12);
			backButton.Size = new Size(75, 23);
			backButton.Text = "< &Back";
			backButton.Click += new EventHandler(backButton_Click);

			nextButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			nextButton.Location = new Point(112, 12);
			nextButton.Size = new Size(75, 23);
			nextButton.Text = "&Next >";
			nextButton.Click += new EventHandler(nextButton_Click);

			finishButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			finishButton.Location = new Point(112, 12);
			finishButton.Size = new Size(75, 23);
			finishButton.Text = "&Finish";
			finishButton.Visible = false;
			finishButton.Click += new EventHandler(finishButton_Click);

			cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cancelButton.CausesValidation = false;
			// Closes the modal sheet through OnFormClosing, which asks the page first.
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(197, 12);
			cancelButton.Size = new Size(75, 23);
			cancelButton.Text = "Cancel";

			buttonPanel.Controls.Add(etchedLine);
			buttonPanel.Controls.Add(backButton);
			buttonPanel.Controls.Add(nextButton);
			buttonPanel.Controls.Add(finishButton);
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Dock = DockStyle.Bottom;

			CancelButton = cancelButton;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(buttonPanel);
			buttonPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		public IList<WizardPage> Pages
		{
			get { return _pages; }
		}

		/// <summary>
		/// Sizes the window to its largest page and shows the first page
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			Size size = Size.Empty;
			foreach (WizardPage page in _pages)
				size = new Size(Math.Max(size.Width, page.Width), Math.Max(size.Height, page.Height));
			ClientSize = new Size(size.Width, size.Height + buttonPanel.Height);
			foreach (WizardPage page in _pages)
			{
				page.Visible = false;
				page.Bounds = new Rectangle(Point.Empty, size);
				page.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				Controls.Add(page);
			}
			base.OnLoad(e);
			ActivatePage(0);
		}

		/// <summary>
		/// Shows the page at index and raises its SetActive; when that is cancelled the previous
		/// page is shown again
		/// </summary>
		private void ActivatePage(int index)
		{
			if (index < 0 || index >= _pages.Count)
				return;
			WizardPage previous = _activePage;
			ShowPage(_pages[index]);
			CancelEventArgs e = new CancelEventArgs();
			_activePage.OnSetActive(e);
			if (e.Cancel && previous != null)
				ShowPage(previous);
		}

		private void ShowPage(WizardPage page)
		{
			page.Visible = true;
			if (_activePage != null && _activePage != page)
				_activePage.Visible = false;
			_activePage = page;
		}

		public void SetWizardButtons(WizardButtons buttons)
		{
			bool finish = (buttons & WizardButtons.Finish) != 0;
			backButton.Enabled = (buttons & WizardButtons.Back) != 0;
			nextButton.Enabled = (buttons & WizardButtons.Next) != 0;
			nextButton.Visible = !finish;
			// Finish takes the place of Next (Mono does not move a hidden button by its anchors).
			finishButton.Location = nextButton.Location;
			finishButton.Visible = finish;
		}

		public void EnableCancelButton(bool enable)
		{
			cancelButton.Enabled = enable;
		}

		private void backButton_Click(object sender, EventArgs e)
		{
			WizardPageEventArgs args = new WizardPageEventArgs();
			_activePage.OnWizardBack(args);
			if (!args.Cancel)
				ActivatePage(_pages.IndexOf(_activePage) - 1);
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			WizardPageEventArgs args = new WizardPageEventArgs();
			_activePage.OnWizardNext(args);
			if (!args.Cancel)
				ActivatePage(_pages.IndexOf(_activePage) + 1);
		}

		private void finishButton_Click(object sender, EventArgs e)
		{
			WizardPageEventArgs args = new WizardPageEventArgs();
			_activePage.OnWizardFinish(args);
			if (!args.Cancel)
				DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Closing other than by Finish asks the current page through QueryCancel
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK && _activePage != null)
			{
				CancelEventArgs args = new CancelEventArgs();
				_activePage.OnQueryCancel(args);
				e.Cancel = args.Cancel;
			}
			base.OnFormClosing(e);
		}
	}
}
