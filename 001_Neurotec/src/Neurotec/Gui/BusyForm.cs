using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Neurotec.Gui
{
	/// <summary>
	/// Small modal window shown while a long task runs on a BackgroundWorker. Its modal loop keeps
	/// the UI thread pumping, so the task may Invoke back onto it.
	/// </summary>
	public class BusyForm : Form
	{
		#region Fields

		private Label lblText;
		private ProgressBar pbProgress;
		private Label lblProgress;
		private bool _completed;

		#endregion

		#region Private constructor

		private BusyForm(string title, string text, bool reportsProgress)
		{
			// Set first, so the window keeps its client size when a title adds a caption.
			Text = title ?? string.Empty;
			InitializeComponent();
			lblText.Text = text;
			pbProgress.Style = reportsProgress ? ProgressBarStyle.Blocks : ProgressBarStyle.Marquee;
		}

		private void InitializeComponent()
		{
			this.lblText = new System.Windows.Forms.Label();
			this.pbProgress = new System.Windows.Forms.ProgressBar();
			this.lblProgress = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.AutoEllipsis = true;
			this.lblText.Location = new System.Drawing.Point(12, 12);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(336, 20);
			// 
			// pbProgress
			// 
			this.pbProgress.Location = new System.Drawing.Point(12, 36);
			this.pbProgress.Name = "pbProgress";
			this.pbProgress.Size = new System.Drawing.Size(336, 18);
			// 
			// lblProgress
			// 
			this.lblProgress.AutoEllipsis = true;
			this.lblProgress.Location = new System.Drawing.Point(12, 60);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(336, 20);
			// 
			// BusyForm
			// 
			this.ClientSize = new System.Drawing.Size(360, 88);
			this.ControlBox = false;
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.pbProgress);
			this.Controls.Add(this.lblProgress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "BusyForm";
			this.ShowInTaskbar = false;
			this.StartPosition = Form.ActiveForm != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}

		#endregion

		#region Public static methods

		public static RunWorkerCompletedEventArgs RunLongTask(string text, DoWorkEventHandler handler)
		{
			return RunLongTask(null, text, handler, false, null);
		}

		public static RunWorkerCompletedEventArgs RunLongTask(string text, DoWorkEventHandler handler, bool reportsProgress)
		{
			return RunLongTask(null, text, handler, reportsProgress, null);
		}

		public static RunWorkerCompletedEventArgs RunLongTask(string text, DoWorkEventHandler handler, bool reportsProgress, object argument)
		{
			return RunLongTask(null, text, handler, reportsProgress, argument);
		}

		/// <summary>
		/// Runs handler on a BackgroundWorker (sender is the worker, e.Argument is argument) while
		/// the window shows text and the progress the worker reports, a string user state included.
		/// Returns when the handler ends: Error holds its exception, Result its result.
		/// </summary>
		public static RunWorkerCompletedEventArgs RunLongTask(string title, string text, DoWorkEventHandler handler, bool reportsProgress, object argument)
		{
			RunWorkerCompletedEventArgs result = null;
			using (BackgroundWorker worker = new BackgroundWorker())
			using (BusyForm form = new BusyForm(title, text, reportsProgress))
			{
				worker.WorkerReportsProgress = reportsProgress;
				worker.DoWork += handler;
				worker.ProgressChanged += form.worker_ProgressChanged;
				worker.RunWorkerCompleted += (sender, e) =>
				{
					result = e;
					form._completed = true;
					// Ends the modal loop; under Mono, Close() did not when opened from another modal window.
					form.DialogResult = DialogResult.OK;
				};
				// Started once the modal loop runs, so completion and progress are posted to it.
				form.Shown += (sender, e) => worker.RunWorkerAsync(argument);
				form.ShowDialog();
			}
			return result;
		}

		#endregion

		#region Event handlers

		private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			pbProgress.Value = Math.Max(pbProgress.Minimum, Math.Min(pbProgress.Maximum, e.ProgressPercentage));
			string state = e.UserState as string;
			if (state != null)
			{
				lblProgress.Text = state;
			}
		}

		#endregion

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// The window stays until the task has ended.
			e.Cancel = !_completed;
			base.OnFormClosing(e);
		}
	}
}
