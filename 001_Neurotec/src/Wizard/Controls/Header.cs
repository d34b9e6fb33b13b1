using System.Drawing;
using System.Windows.Forms;


namespace Wizard.Controls
{
	/// <summary>
	/// The banner along the top of an internal wizard page: a bold title, a subtitle below it
	/// and an etched line along the bottom
	/// </summary>
	public class Header : Control
	{
		private string _title = string.Empty;
		private string _subtitle = string.Empty;

		public Header()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			TabStop = false;
			Size = new Size(465, 64);
		}

		public string Title
		{
			get { return _title; }
			set
			{
				_title = value;
				Invalidate();
			}
		}

		public string Subtitle
		{
			get { return _subtitle; }
			set
			{
				_subtitle = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Font bold = new Font(Font, FontStyle.Bold))
			{
				TextRenderer.DrawText(e.Graphics, _title, bold, new Point(12, 10), ForeColor);
			}
			TextRenderer.DrawText(e.Graphics, _subtitle, Font, new Rectangle(28, 30, Width - 40, Height - 32), ForeColor, TextFormatFlags.WordBreak);
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 2, Width, Height - 2);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, Height - 1, Width, Height - 1);
		}
	}
}
