/*
 * Paints the line in OnPaint from the current Edge and size; changing Edge invalidates the
 * control, and ResizeRedraw repaints it after each resize so a Bottom or Right line stays on its
 * edge.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Wizard.Controls
{
	/// <summary>
	/// Draws an etched line (a dark line with a light one beside it) along the edge named by
	/// <see cref="Edge"/>
	/// </summary>
	public class EtchedLine : Control
	{
		private EtchEdge _edge = EtchEdge.Top;

		public EtchedLine()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
			TabStop = false;
		}

		public EtchEdge Edge
		{
			get { return _edge; }
			set
			{
				_edge = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Point from, to;
			Size step;
			// Each case sets the dark line and a one-pixel step toward the right or bottom for the
			// light one. For example, Bottom with Height 10 draws dark at y 8 and light at y 9.
			// Any other value is drawn as Top.
			switch (_edge)
			{
				case EtchEdge.Bottom:
					from = new Point(0, Height - 2);
					to = new Point(Width, Height - 2);
					step = new Size(0, 1);
					break;
				case EtchEdge.Left:
					from = new Point(0, 0);
					to = new Point(0, Height);
					step = new Size(1, 0);
					break;
				case EtchEdge.Right:
					from = new Point(Width - 2, 0);
					to = new Point(Width - 2, Height);
					step = new Size(1, 0);
					break;
				default:
					from = new Point(0, 0);
					to = new Point(Width, 0);
					step = new Size(0, 1);
					break;
			}
			e.Graphics.DrawLine(SystemPens.ControlDark, from, to);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, from + step, to + step);
		}
	}
}
