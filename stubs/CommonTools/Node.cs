// Stand-in for the third-party CommonTools tree list control: its node (one value per column) and node collection.
using System.Collections.Generic;

namespace CommonTools
{
	/// <summary>
	/// A row of a TreeListView: one value per column, an image index, child nodes and a tag.
	/// </summary>
	public class Node
	{
		private readonly List<object> _values = new List<object>();
		private bool _expanded;
		private int _imageId = -1;

		public Node()
		{
			Nodes = new NodeCollection(this, null);
		}

		internal NodeCollection Owner { get; set; }

		public NodeCollection Nodes { get; private set; }

		public Node Parent
		{
			get { return Owner != null ? Owner.OwnerNode : null; }
		}

		public object Tag { get; set; }

		/// <summary>
		/// The value shown in the given column; columns never set read as null.
		/// </summary>
		public object this[int column]
		{
			get { return column < _values.Count ? _values[column] : null; }
			set
			{
				while (_values.Count <= column)
					_values.Add(null);
				_values[column] = value;
				Changed();
			}
		}

		public bool Expanded
		{
			get { return _expanded; }
			set
			{
				_expanded = value;
				Changed();
			}
		}

		/// <summary>
		/// Index of the row image in the tree's Images; -1 for none.
		/// </summary>
		public int ImageId
		{
			get { return _imageId; }
			set
			{
				_imageId = value;
				Changed();
			}
		}

		public void ExpandAll()
		{
			Expanded = true;
			foreach (Node child in Nodes.Items)
				child.ExpandAll();
		}

		internal TreeListView Tree
		{
			get
			{
				Node root = this;
				while (root.Parent != null)
					root = root.Parent;
				return root.Owner != null ? root.Owner.OwnerTree : null;
			}
		}

		internal int Depth
		{
			get
			{
				int depth = 0;
				for (Node n = Parent; n != null; n = n.Parent)
					depth++;
				return depth;
			}
		}

		private void Changed()
		{
			TreeListView tree = Tree;
			if (tree != null)
				tree.NodesChanged();
		}
	}

	/// <summary>
	/// The child nodes of a node, or the top-level nodes of a tree.
	/// </summary>
	public class NodeCollection
	{
		private readonly List<Node> _items = new List<Node>();

		internal NodeCollection(Node ownerNode, TreeListView ownerTree)
		{
			OwnerNode = ownerNode;
			OwnerTree = ownerTree;
		}

		internal Node OwnerNode { get; private set; }

		internal TreeListView OwnerTree { get; private set; }

		internal List<Node> Items
		{
			get { return _items; }
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public void Add(Node node)
		{
			if (node.Owner != null)
				node.Owner.Remove(node);
			node.Owner = this;
			_items.Add(node);
			Changed();
		}

		public void Remove(Node node)
		{
			if (_items.Remove(node))
			{
				node.Owner = null;
				Changed();
			}
		}

		public void Clear()
		{
			foreach (Node node in _items)
				node.Owner = null;
			_items.Clear();
			Changed();
		}

		private void Changed()
		{
			TreeListView tree = OwnerTree ?? (OwnerNode != null ? OwnerNode.Tree : null);
			if (tree != null)
				tree.NodesChanged();
		}
	}
}
