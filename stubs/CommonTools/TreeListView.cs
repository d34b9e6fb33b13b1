// Stand-in for the third-party CommonTools tree list control: a tree with columns, row images and a multiple selection.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommonTools
{
	/// <summary>
	/// A column of a TreeListView: its header caption and width in pixels.
	/// </summary>
	public class TreeListColumn
	{
		public TreeListColumn(string caption, int width)
		{
			Caption = caption;
			Width = width;
		}

		public string Caption { get; private set; }

		public int Width { get; private set; }
	}

	/// <summary>
	/// The selected nodes of a TreeListView, in the order they were selected.
	/// </summary>
	public class NodesSelection
	{
		internal readonly List<Node> Items = new List<Node>();

		public int Count
		{
			get { return Items.Count; }
		}

		public Node this[int index]
		{
			get { return Items[index]; }
		}
	}

	/// <summary>
	/// A tree drawn as rows under column headers: the first column is indented by depth with an
	/// expand/collapse box and the row image, the other columns show the node's values. A click
	/// selects a row, Ctrl+click adds it to (or takes it from) the selection.
	/// </summary>
	public class TreeListView : Control
	{
		private const int Indent = 16;
		private const TextFormatFlags CellFormat = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine
			| TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

		private readonly VScrollBar _vScroll = new VScrollBar();
		private readonly List<TreeListColumn> _columns = new List<TreeListColumn>();
		private readonly NodesSelection _selection = new NodesSelection();
		private ImageList _images;
		private bool _updating;

		public TreeListView()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			Nodes = new NodeCollection(null, this);
			_vScroll.Dock = DockStyle.Right;
			_vScroll.Visible = false;
			_vScroll.ValueChanged += delegate { Invalidate(); };
			// The scroll bar is part of the list, also for drag and drop.
			_vScroll.DragEnter += delegate(object sender, DragEventArgs e) { OnDragEnter(e); };
			_vScroll.DragOver += delegate(object sender, DragEventArgs e) { OnDragOver(e); };
			_vScroll.DragDrop += delegate(object sender, DragEventArgs e) { OnDragDrop(e); };
			_vScroll.DragLeave += delegate(object sender, EventArgs e) { OnDragLeave(e); };
			Controls.Add(_vScroll);
		}

		public NodeCollection Nodes { get; private set; }

		public NodesSelection NodesSelection
		{
			get { return _selection; }
		}

		public List<TreeListColumn> Columns
		{
			get { return _columns; }
		}

		/// <summary>
		/// The row images, indexed by Node.ImageId.
		/// </summary>
		public ImageList Images
		{
			get { return _images; }
			set
			{
				_images = value;
				NodesChanged();
			}
		}

		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set
			{
				base.AllowDrop = value;
				_vScroll.AllowDrop = value;
			}
		}

		public void BeginUpdate()
		{
			_updating = true;
		}

		public void EndUpdate()
		{
			_updating = false;
			NodesChanged();
		}

		private int HeaderHeight
		{
			get { return Font.Height + 6; }
		}

		private int RowHeight
		{
			get { return Math.Max(Font.Height, _images != null ? _images.ImageSize.Height : 0) + 4; }
		}

		private int PageRows
		{
			get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight); }
		}

		/// <summary>
		/// Called when nodes are added, removed or changed: drops from the selection the nodes no
		/// longer shown, then scrolls and repaints.
		/// </summary>
		internal void NodesChanged()
		{
			if (_updating)
				return;
			List<Node> rows = VisibleNodes();
			_selection.Items.RemoveAll(n => !rows.Contains(n));
			int page = PageRows;
			if (rows.Count > page)
			{
				_vScroll.LargeChange = page;
				_vScroll.Maximum = rows.Count - 1;
				if (_vScroll.Value > rows.Count - page)
					_vScroll.Value = rows.Count - page;
				_vScroll.Visible = true;
			}
			else
			{
				_vScroll.Value = 0;
				_vScroll.Visible = false;
			}
			Invalidate();
		}

		private List<Node> VisibleNodes()
		{
			List<Node> rows = new List<Node>();
			AddVisible(Nodes, rows);
			return rows;
		}

		private static void AddVisible(NodeCollection nodes, List<Node> rows)
		{
			foreach (Node node in nodes.Items)
			{
				rows.Add(node);
				if (node.Expanded)
					AddVisible(node.Nodes, rows);
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			NodesChanged();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			NodesChanged();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			int width = ClientSize.Width - (_vScroll.Visible ? _vScroll.Width : 0);
			int header = HeaderHeight;
			int rowHeight = RowHeight;

			List<Node> rows = VisibleNodes();
			g.SetClip(new Rectangle(0, header, width, ClientSize.Height - header));
			for (int r = _vScroll.Value, y = header; r < rows.Count && y < ClientSize.Height; r++, y += rowHeight)
			{
				Node node = rows[r];
				Color fore = ForeColor;
				if (_selection.Items.Contains(node))
				{
					g.FillRectangle(SystemBrushes.Highlight, 0, y, width, rowHeight);
					fore = SystemColors.HighlightText;
				}
				int x = 0;
				for (int c = 0; c < _columns.Count; c++)
				{
					Rectangle cell = new Rectangle(x + 4, y, _columns[c].Width - 8, rowHeight);
					if (c == 0)
						cell = DrawTreePart(g, node, cell);
					TextRenderer.DrawText(g, Convert.ToString(node[c]), Font, cell, fore, CellFormat);
					x += _columns[c].Width;
				}
			}
			g.ResetClip();

			g.FillRectangle(SystemBrushes.Control, 0, 0, width, header);
			int hx = 0;
			foreach (TreeListColumn column in _columns)
			{
				TextRenderer.DrawText(g, column.Caption, Font, new Rectangle(hx + 4, 0, column.Width - 8, header),
					SystemColors.ControlText, CellFormat);
				hx += column.Width;
				g.DrawLine(SystemPens.ControlDark, hx - 1, 2, hx - 1, header - 3);
			}
			g.DrawLine(SystemPens.ControlDark, 0, header - 1, width, header - 1);
		}

		/// <summary>
		/// Draws the indent, the expand/collapse box and the row image; returns what is left of the cell for the text.
		/// </summary>
		private Rectangle DrawTreePart(Graphics g, Node node, Rectangle cell)
		{
			int x = cell.X + node.Depth * Indent;
			if (node.Nodes.Count > 0)
			{
				Rectangle box = new Rectangle(x + 2, cell.Y + (cell.Height - 9) / 2, 8, 8);
				g.FillRectangle(SystemBrushes.Window, box);
				g.DrawRectangle(SystemPens.ControlDark, box);
				g.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
				if (!node.Expanded)
					g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
			}
			x += Indent;
			if (_images != null && node.ImageId >= 0 && node.ImageId < _images.Images.Count)
			{
				Size size = _images.ImageSize;
				_images.Draw(g, x, cell.Y + (cell.Height - size.Height) / 2, size.Width, size.Height, node.ImageId);
				x += size.Width + 3;
			}
			return Rectangle.FromLTRB(x, cell.Y, cell.Right, cell.Bottom);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Button != MouseButtons.Left || e.Y < HeaderHeight)
				return;
			List<Node> rows = VisibleNodes();
			int r = _vScroll.Value + (e.Y - HeaderHeight) / RowHeight;
			Node node = r < rows.Count ? rows[r] : null;
			if (node != null && node.Nodes.Count > 0)
			{
				int boxX = 4 + node.Depth * Indent;
				if (e.X >= boxX && e.X < boxX + Indent)
				{
					node.Expanded = !node.Expanded;
					return;
				}
			}
			bool add = (ModifierKeys & Keys.Control) != 0;
			if (!add)
				_selection.Items.Clear();
			if (node != null && !(add && _selection.Items.Remove(node)))
				_selection.Items.Add(node);
			Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (!_vScroll.Visible)
				return;
			int last = _vScroll.Maximum - _vScroll.LargeChange + 1;
			_vScroll.Value = Math.Max(0, Math.Min(last, _vScroll.Value - e.Delta / 40));
		}
	}
}
