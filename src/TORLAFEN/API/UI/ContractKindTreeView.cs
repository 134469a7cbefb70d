namespace TORLAFEN.API.UI {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using TORLAFEN.Data;

	public class ContractKindTreeView : TreeView {
		// Distinguish between user checking nodes and our own check (happens during validation)
		bool _checkingNodes = false;

		private IContainer components;
		private ImageList imageList;

		public ContractKindTreeView() {
			InitializeComponent();
		}

		public event EventHandler ContractKindSelectionChanged;

		public IEnumerable<ContractKind> SelectedContractKinds {
			get { return GetSelectedContractKinds(); }
			set { SetSelectedContractKinds(value); }
		}

		private void SetSelectedContractKinds(IEnumerable<ContractKind> selectedValues) {
			// Set so OnAfterCheck ignores these checks made in code and raises no selection event;
			// it is cleared after the loop.
			_checkingNodes = true;
			// Nodes[0] must exist, or this throws.
			foreach (TreeNode node in GetAllNodes(Nodes[0])) { // The top node and everything below it.
				var value = false;
				// Only leaves carry a ContractKind name in Tag, so branch nodes always end
				// unchecked. An empty selection unchecks every node.
				if (node.Nodes.Count == 0) { // Has no children so it may be one of the ContractKind enum values.
					foreach (var ck in selectedValues) {
						if (ck.ToString() == node.Tag.ToString()) {
							value = true;
							break;
						}
					}
				}
				node.Checked = value;
			}
			_checkingNodes = false;
		}

		private IEnumerable<ContractKind> GetSelectedContractKinds() {
			foreach (var node in GetAllNodes(Nodes[0])) {
				if (node.Nodes.Count == 0 && node.Checked) {
					yield return Enum<ContractKind>.Parse(node.Tag.ToString());
				}
			}

		}

		/// <summary>
		/// Returns all nodes in the tree, including all sub-trees
		/// </summary>
		private IEnumerable<TreeNode> GetAllNodes(TreeNode node) {
			// Pre-order: a parent comes before its children.
			yield return node;
			foreach (TreeNode child in node.Nodes) {
				foreach (var c in GetAllNodes(child)) {
					yield return c;
				}
			}
		}

		protected override void OnCreateControl() {
			base.OnCreateControl();
			
			// Remove all but the top node.
			while (Nodes.Count > 1) {
				// This runs once the handle is created, so only the first root is kept, whatever
				// was added before.
				Nodes.RemoveAt(1);
			}

			// Expand all nodes in the tree (this happens dynamically as it is first rendered).
			ExpandAll();
		}

		protected override void OnBeforeCollapse(TreeViewCancelEventArgs e) {
			// Always cancelled, so branches stay expanded.
			e.Cancel = true;
			base.OnBeforeCollapse(e);
		}

		// Ignores the checks we make ourselves, so only user checks are handled.
		protected override void OnAfterCheck(TreeViewEventArgs e) {
			if (_checkingNodes)
				return;
			// Raise the flag before the cascade, because each Checked change below re-enters this
			// handler; without it the cascade would recurse and raise the event once per node.
			_checkingNodes = true;
			this.CheckNode(e.Node, e.Node.Checked);
			_checkingNodes = false;
			if (ContractKindSelectionChanged != null)
				ContractKindSelectionChanged(this, EventArgs.Empty);
		}

		private void CheckNode(TreeNode treeNode, bool check) {
			treeNode.Checked = check;
			foreach (var childNode in treeNode.Nodes) {
				CheckNode(childNode as TreeNode, check);
			}
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e) {
			// Selection is always cancelled, so clicks only toggle checkboxes.
			e.Cancel = true;
			base.OnBeforeSelect(e);
		}

		// WM_LBUTTONDBLCLK = 515 means a double-click - we don't want to expend/collapse nodes when user dbl-clicks the tree.
		public const int WM_LBUTTONDBLCLK = 515;
		protected override void DefWndProc(ref System.Windows.Forms.Message m) {
			// Dropping the double-click here keeps the native control from expanding or collapsing
			// nodes.
			if (m.Msg == WM_LBUTTONDBLCLK)
				return;
			base.DefWndProc(ref m);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			components = new Container();
			var resources = new ComponentResourceManager(typeof(ContractKindTreeView));
			imageList = new ImageList(components);
			SuspendLayout();
			imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
			imageList.TransparentColor = Color.Transparent;
			imageList.Images.SetKeyName(0, "FolderIcon.png");
			BackColor = SystemColors.Control;
			BorderStyle = BorderStyle.None;
			CheckBoxes = true;
			resources.ApplyResources(this, "$this");
			ImageList = imageList;
			LineColor = Color.Black;
			Scrollable = false;
			ShowPlusMinus = false;
			ShowRootLines = false;
			ResumeLayout(false);
		}
	}
}
