/*
 * Paints a step list for a wizard page. The control keeps an observable collection of StatusItem
 * objects and hooks each item's Changed event as the item is added. Collection changes, item
 * changes, text changes and appearance setters all call Invalidate, so OnPaint always redraws from
 * the current state. OnPaint lays rows out from the top, starting under an optional title and
 * rule. Row height comes from the font and image size, and a quarter of the width is kept for the
 * progress bar.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.ActivationWizardDotNet.Forms.Pages
{
	/// <summary>
	/// Draws a list of steps: a title with a line under it, then one row per
	/// <see cref="StatusItem"/> with its text, the image of a completed or failed step and a
	/// progress bar for the running one.
	/// </summary>
	public class StatusList : Control
	{
		#region Private fields

		/// <summary>
		/// The collection is observable, so adding, inserting or clearing through Items raises
		/// CollectionChanged, which subscribes new items and triggers a repaint.
		/// </summary>
		private readonly ObservableCollection<StatusItem> _items = new ObservableCollection<StatusItem>();
		private Image _completeImage;
		private Image _failedImage;
		/// <summary>
		/// Every status image is scaled to this size, and its height is also the minimum row
		/// height.
		/// </summary>
		private Size _imageSize = new Size(16, 16);
		private Color _lineColor = Color.Black;
		private bool _showTitle = true;
		private bool _showButtom = true;

		#endregion

		#region Public constructor

		public StatusList()
		{
			// ResizeRedraw is needed because text width and bar width depend on Width. Double
			// buffering keeps frequent progress repaints from flickering.
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			_items.CollectionChanged += Items_CollectionChanged;
		}

		#endregion

		#region Public properties

		public IList<StatusItem> Items
		{
			get { return _items; }
		}

		public Image CompleteImage
		{
			get { return _completeImage; }
			set { _completeImage = value; Invalidate(); }
		}

		public Image FailedImage
		{
			get { return _failedImage; }
			set { _failedImage = value; Invalidate(); }
		}

		public Size ImageSize
		{
			get { return _imageSize; }
			set { _imageSize = value; Invalidate(); }
		}

		public Color LineColor
		{
			get { return _lineColor; }
			set { _lineColor = value; Invalidate(); }
		}

		public bool ShowTitle
		{
			get { return _showTitle; }
			set { _showTitle = value; Invalidate(); }
		}

		/// <summary>
		/// Draws a closing line under the last item.
		/// </summary>
		public bool ShowButtom
		{
			get { return _showButtom; }
			set { _showButtom = value; Invalidate(); }
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// NewItems is null for a Clear (Reset), so only added or replaced items get subscribed.
		/// Every kind of change repaints.
		/// </summary>
		private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (StatusItem item in e.NewItems)
				{
					item.Changed += Item_Changed;
				}
			}
			Invalidate();
		}

		private void Item_Changed(object sender, EventArgs e)
		{
			Invalidate();
		}

		#endregion

		/// <summary>
		/// The title row draws Text, so a text change has to repaint.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			// Row height is the taller of font and image plus 8 pixels: a 13-pixel font with
			// 16-pixel images gives 24.
			int rowHeight = Math.Max(Font.Height, _imageSize.Height) + 8;
			int y = 0;
			using (Pen line = new Pen(_lineColor))
			using (Font bold = new Font(Font, FontStyle.Bold))
			{
				if (_showTitle)
				{
					TextRenderer.DrawText(g, Text, bold, new Point(0, 4), ForeColor);
					// The rule sits 8 pixels below the bold title height and rows start 4 pixels
					// under it. Without a title, rows start at 0.
					y = bold.Height + 8;
					g.DrawLine(line, 0, y, Width, y);
					y += 4;
				}
				foreach (StatusItem item in _items)
				{
					// The image is centred vertically: (24 - 16) / 2 puts it 4 pixels into a
					// 24-pixel row, and it sits 4 pixels from the left edge.
					Rectangle imageBounds = new Rectangle(4, y + (rowHeight - _imageSize.Height) / 2, _imageSize.Width, _imageSize.Height);
					// Running and pending steps get no image; the slot stays empty so their text
					// lines up with the rest.
					Image image = item.Status == StatusItem.CurrentStatus.Complete ? _completeImage
						: item.Status == StatusItem.CurrentStatus.Failed ? _failedImage : null;
					if (image != null)
					{
						g.DrawImage(image, imageBounds);
					}
					int textLeft = imageBounds.Right + 8;
					int barWidth = Width / 4;
					// Text gets the width left after the image and the bar. At Width 400 with
					// 16-pixel images, textLeft is 28, barWidth is 100 and the text width is 264,
					// with an ellipsis when the text is longer.
					Rectangle textBounds = new Rectangle(textLeft, y, Width - textLeft - barWidth - 8, rowHeight);
					TextRenderer.DrawText(g, item.Text, item.Status == StatusItem.CurrentStatus.Running ? bold : Font, textBounds,
						item.Status == StatusItem.CurrentStatus.Pending ? SystemColors.GrayText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
					// The bar appears only for a running step with a non-empty range, which also
					// keeps the division below from dividing by zero.
					if (item.Status == StatusItem.CurrentStatus.Running && item.Maximum > item.Minimum)
					{
						Rectangle bar = new Rectangle(Width - barWidth - 4, y + rowHeight / 2 - 6, barWidth, 12);
						// Value is clamped to the range before scaling: with range 0..100, value
						// 150 and a bar 100 wide, the fill is 99 * 100 / 100 = 99 pixels.
						int filled = (bar.Width - 1) * (Math.Min(Math.Max(item.Value, item.Minimum), item.Maximum) - item.Minimum) / (item.Maximum - item.Minimum);
						// The fill starts 1 pixel inside the border that is drawn over it.
						g.FillRectangle(SystemBrushes.Highlight, bar.X + 1, bar.Y + 1, filled, bar.Height - 1);
						g.DrawRectangle(SystemPens.ControlDark, bar);
					}
					y += rowHeight;
				}
				// The closing rule goes 4 pixels below the last row.
				if (_showButtom)
				{
					y += 4;
					g.DrawLine(line, 0, y, Width, y);
				}
			}
		}
	}
}
