using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Neurotec.ActivationWizardDotNet.Properties;

namespace Neurotec.ActivationWizardDotNet.Forms.GUI
{
	/// <summary>
	/// The main window's license list: a FolderViewTree filling the control, with one row image per
	/// NIsValid value and one column per FolderViewTree.EColumns value. Files dragged anywhere over
	/// it raise the control's own drag events.
	/// </summary>
	public class ProductView : UserControl
	{
		#region Fields

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private FolderViewTree tree;
		private ImageList imageList;

		// Column titles and widths in FolderViewTree.EColumns order.
		private static readonly string[] columnTitles = { "Name", "License type", "Additional information", "Path", "Size", "Created" };
		private static readonly int[] columnWidths = { 200, 190, 260, 300, 60, 110 };
		#endregion

		#region Main method

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Auto-generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.tree = new FolderViewTree();
			this.imageList = new ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList: one image per NIsValid value in its order (Valid, Invalid, NotDefined)
			// 
			this.imageList.ColorDepth = ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new Size(16, 16);
			this.imageList.Images.Add(Resources.Ok16);
			this.imageList.Images.Add(Resources.Bad16);
			this.imageList.Images.Add(new Bitmap(16, 16));
			// 
			// tree
			// 
			this.tree.Dock = DockStyle.Fill;
			this.tree.Images = this.imageList;
			this.tree.Name = "tree";
			this.tree.TabIndex = 0;
			this.tree.DragEnter += new DragEventHandler(this.tree_DragEnter);
			this.tree.DragOver += new DragEventHandler(this.tree_DragOver);
			this.tree.DragDrop += new DragEventHandler(this.tree_DragDrop);
			this.tree.DragLeave += new EventHandler(this.tree_DragLeave);
			// 
			// ProductView
			// 
			this.Controls.Add(this.tree);
			this.Name = "ProductView";
			this.Size = new Size(500, 431);
			this.ResumeLayout(false);
		}
		#endregion

		public ProductView()
		{
			InitializeComponent();
			foreach (FolderViewTree.EColumns column in Enum.GetValues(typeof(FolderViewTree.EColumns)))
			{
				tree.Columns.Add(new CommonTools.TreeListColumn(columnTitles[(int)column], columnWidths[(int)column]));
			}
		}

		public FolderViewTree Tree
		{
			get
			{
				return tree;
			}
		}

		public MainForm ProductListOwner
		{
			get
			{
				return tree.ProductListOwner;
			}
			set
			{
				tree.ProductListOwner = value;
			}
		}

		public Dictionary<string, NDongleLicenseList> DongleList
		{
			get
			{
				return tree.DongleList;
			}
			set
			{
				tree.DongleList = value;
			}
		}

		/// <summary>
		/// Dropping is allowed on the tree exactly when it is allowed on this control.
		/// </summary>
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
				base.AllowDrop = value;
				tree.AllowDrop = value;
			}
		}

		public void RefreshLicenseList()
		{
			tree.RefreshView();
		}

		#region Drag and drop

		private void tree_DragEnter(object sender, DragEventArgs e)
		{
			OnDragEnter(e);
		}

		private void tree_DragOver(object sender, DragEventArgs e)
		{
			OnDragOver(e);
		}

		private void tree_DragDrop(object sender, DragEventArgs e)
		{
			OnDragDrop(e);
		}

		private void tree_DragLeave(object sender, EventArgs e)
		{
			OnDragLeave(e);
		}

		#endregion
	}
}
