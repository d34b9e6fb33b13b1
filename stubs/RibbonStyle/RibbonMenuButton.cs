// Stand-in for the third-party RibbonStyle library: its RibbonMenuButton, a rounded ribbon button with an image above its text.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RibbonStyle
{
	/// <summary>
	/// A button drawn as a rounded base in ColorBase (ColorOn under the mouse, ColorPress while
	/// pressed) with the ImageList image at the top and the text below it. Buttons of a group
	/// (GroupPos Left, Center, Right) round only the group's outer corners.
	/// </summary>
	public class RibbonMenuButton : Button
	{
		public enum e_arrow { None }
		public enum e_groupPos { None, Left, Center, Right }
		public enum e_imagelocation { Top }
		public enum e_showbase { Yes }
		public enum e_splitbutton { No }

		private bool _hover;
		private bool _down;
		private bool _isPressed;

		public RibbonMenuButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.SupportsTransparentBackColor, true);
			ColorBase = SystemColors.Control;
			ColorBaseStroke = SystemColors.ControlDark;
			ColorOn = SystemColors.ControlLight;
			ColorOnStroke = SystemColors.ControlDark;
			ColorPress = SystemColors.ControlDark;
			ColorPressStroke = SystemColors.ControlDarkDark;
			MaxImageSize = new Point(32, 32);
			Radius = 8;
		}

		public e_arrow Arrow { get; set; }
		public Color ColorBase { get; set; }
		public Color ColorBaseStroke { get; set; }
		public Color ColorOn { get; set; }
		public Color ColorOnStroke { get; set; }
		public Color ColorPress { get; set; }
		public Color ColorPressStroke { get; set; }
		public int FadingSpeed { get; set; }
		public e_groupPos GroupPos { get; set; }
		public e_imagelocation ImageLocation { get; set; }
		/// <summary>Distance of the image from the top edge.</summary>
		public int ImageOffset { get; set; }
		/// <summary>With KeepPress set, a click toggles IsPressed and the button stays drawn pressed.</summary>
		public bool KeepPress { get; set; }
		public Point MaxImageSize { get; set; }
		public Point MenuPos { get; set; }
		public int Radius { get; set; }
		public e_showbase ShowBase { get; set; }
		public e_splitbutton SplitButton { get; set; }
		public int SplitDistance { get; set; }
		public string Title { get; set; }

		public bool IsPressed
		{
			get { return _isPressed; }
			set
			{
				_isPressed = value;
				Invalidate();
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			_hover = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			_hover = false;
			_down = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_down = true;
				Invalidate();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			_down = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnClick(EventArgs e)
		{
			if (KeepPress)
				IsPressed = !IsPressed;
			base.OnClick(e);
			// The click may have opened a dialog that kept the mouse leaving from reaching the button.
			_hover = ClientRectangle.Contains(PointToClient(Cursor.Position));
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Color fill = ColorBase, stroke = ColorBaseStroke;
			if (Enabled && (_down || _isPressed))
			{
				fill = ColorPress;
				stroke = ColorPressStroke;
			}
			else if (Enabled && _hover)
			{
				fill = ColorOn;
				stroke = ColorOnStroke;
			}

			Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath path = BasePath(bounds))
			using (Brush brush = new LinearGradientBrush(bounds, Blend(fill, Color.White, 0.55f), fill, LinearGradientMode.Vertical))
			using (Pen pen = new Pen(stroke))
			{
				g.FillPath(brush, path);
				g.DrawPath(pen, path);
			}
			g.SmoothingMode = SmoothingMode.Default;

			int textTop = 0;
			if (ImageList != null && ImageIndex >= 0 && ImageIndex < ImageList.Images.Count)
			{
				int w = Math.Min(ImageList.ImageSize.Width, MaxImageSize.X);
				int h = Math.Min(ImageList.ImageSize.Height, MaxImageSize.Y);
				int x = (Width - w) / 2;
				if (Enabled)
					ImageList.Draw(g, x, ImageOffset, w, h, ImageIndex);
				else
					ControlPaint.DrawImageDisabled(g, ImageList.Images[ImageIndex], x, ImageOffset, Color.Transparent);
				textTop = ImageOffset + h + 2;
			}
			TextRenderer.DrawText(g, Text, Font, new Rectangle(2, textTop, Width - 4, Height - textTop - 2),
				Enabled ? ForeColor : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
		}

		/// <summary>
		/// The outline of the base: every corner rounded by Radius, except the inner corners of a group.
		/// </summary>
		private GraphicsPath BasePath(Rectangle r)
		{
			bool left = GroupPos == e_groupPos.None || GroupPos == e_groupPos.Left;
			bool right = GroupPos == e_groupPos.None || GroupPos == e_groupPos.Right;
			int d = Math.Min(Radius * 2, Math.Min(r.Width, r.Height));
			GraphicsPath path = new GraphicsPath();
			Corner(path, left, r.X, r.Y, d, 180);
			Corner(path, right, r.Right - d, r.Y, d, 270);
			Corner(path, right, r.Right - d, r.Bottom - d, d, 0);
			Corner(path, left, r.X, r.Bottom - d, d, 90);
			path.CloseFigure();
			return path;
		}

		private static void Corner(GraphicsPath path, bool round, int x, int y, int d, float startAngle)
		{
			if (round && d > 0)
			{
				path.AddArc(x, y, d, d, startAngle, 90);
				return;
			}
			// A square corner: the corner point of the d-sized box the arc would use.
			int cx = startAngle == 180 || startAngle == 90 ? x : x + d;
			int cy = startAngle == 180 || startAngle == 270 ? y : y + d;
			path.AddLine(cx, cy, cx, cy);
		}

		private static Color Blend(Color from, Color to, float amount)
		{
			return Color.FromArgb(
				(int)(from.A + (to.A - from.A) * amount),
				(int)(from.R + (to.R - from.R) * amount),
				(int)(from.G + (to.G - from.G) * amount),
				(int)(from.B + (to.B - from.B) * amount));
		}
	}
}
