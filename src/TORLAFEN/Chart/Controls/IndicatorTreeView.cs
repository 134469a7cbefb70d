/*
 * Tree control listing time-series definitions from TimeSeriesFactory and the names of any
 * attached NameSolvers, grouped under category nodes. FillIndicators rebuilds the whole tree when
 * the control is created, after each login and when CoreOnly changes. GetCategoryNode builds the
 * category hierarchy on demand from "|"-separated paths and caches the nodes by path. Dragging a
 * leaf wraps its Tag in DraggedIndicator or DraggedExpressionName for the drop target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.UI.Expressions;

namespace TORLAFEN.Chart.Controls
{
	public class IndicatorTreeView : TreeView
	{
		public class DraggedIndicator
		{
			public readonly TimeSeriesAttribute TimeSeriesAttribute;
			public DraggedIndicator(TimeSeriesAttribute TimeSeriesAttribute)
			{
				this.TimeSeriesAttribute = TimeSeriesAttribute;
			}
		}
		public class DraggedExpressionName
		{
			public readonly ExpressionName ExpressionName;
			public DraggedExpressionName(ExpressionName ExpressionName)
			{
				this.ExpressionName = ExpressionName;
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			if (!DesignMode)
			{
				this.Font = new Font(this.Font, FontStyle.Bold);
				FillIndicators();
				// The login handler rebuilds the tree; Dispose removes it so the global event
				// stops calling into a disposed control.
				TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
			}
		}

		private void Global_OnLoginComplete()
		{
			FillIndicators();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
			}
			base.Dispose(disposing);
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);

			TreeNode node = e.Item as TreeNode;
			// Top-level category nodes cannot be dragged; nested category nodes pass this test but
			// have no Tag, so no drag starts from them.
			if (node != null && node.Parent != null)
			{
				SelectedNode = node;
				if (node.Tag is TimeSeriesAttribute)
				{
					DoDragDrop(new DraggedIndicator(node.Tag as TimeSeriesAttribute), DragDropEffects.All);
				}
				else if (node.Tag is ExpressionName)
					DoDragDrop(new DraggedExpressionName((ExpressionName)node.Tag), DragDropEffects.All);
			}
		}

		[Browsable(false)]
		public string SelectedIndicator
		{
			get
			{
				// Null when nothing is selected or a top-level category is selected; a nested
				// category node returns its text too.
				if (SelectedNode != null && SelectedNode.Parent != null)
					return SelectedNode.Text;
				return null;
			}
		}

		bool _CoreOnly = true;
		public bool CoreOnly
		{
			get
			{
				return _CoreOnly;
			}
			set
			{
				if (_CoreOnly != value)
				{
					_CoreOnly = value;
					FillIndicators();
				}
			}
		}

		/// <summary>
		/// Keyed by the full "|" path, so equal leaf names under different parents stay separate;
		/// cleared together with Nodes on every rebuild.
		/// </summary>
		SortedList<string, TreeNode> categories = new SortedList<string, TreeNode>();

		private void FillIndicators()
		{
			if (!DesignMode)
			{
				Nodes.Clear();
				categories.Clear();

				Font f = new Font(this.Font, FontStyle.Regular);

				// The "Data" category is always skipped; with CoreOnly only types from Indicator's
				// assembly outside "Custom Indicators" are listed.
				foreach (TimeSeriesAttribute attr in TimeSeriesFactory.Factory.Definitions)
				{
					if (attr.Category != "Data")
						if (!CoreOnly || (CoreOnly && attr.TimeSeriesType.Assembly == typeof(Indicator).Assembly && attr.Category != "Custom Indicators"))
						{
							TreeNode cNode = GetCategoryNode(attr.Category);
							var node = cNode.Nodes.Add(attr.Name);
							node.Tag = attr;
							node.NodeFont = f;
						}
				}
				Sort();

				if (NameSolvers != null)
				{
					foreach (var ns in NameSolvers)
					{
						TreeNode catNode = null;
						// Per namespace only the first entry with a given name is listed; later
						// entries with the same name are skipped.
						SortedList<string, int> addedNames = new SortedList<string, int>();
						foreach (var nn in ns.Names)
						{
							string name = nn.Name;
							if (!addedNames.ContainsKey(name))
							{
								addedNames.Add(name, 0);
								if (!string.IsNullOrEmpty(nn.Description))
								{
									// For "Avg" a description "Avg(x, n)" is shown alone, "Average
									// of x" gives "Avg: Average of x", and an empty or equal
									// description leaves "Avg".
									if (nn.Description.StartsWith(name + "("))
										name = nn.Description;
									else
										if (name != nn.Description)
										name += ": " + nn.Description;
								}

								// Created on the first listed name, so a namespace without names
								// adds no category node.
								if (catNode == null)
									catNode = GetCategoryNode("Functions, etc.|" + ns.Namespace);
								var node = catNode.Nodes.Add(name);
								node.Tag = nn;
								node.NodeFont = f;
							}
						}
					}
				}
				ExpandAll();
			}
		}

		/// <summary>
		/// Recursive: "Functions, etc.|Math" splits at the last "|", finds or creates "Functions,
		/// etc." at the top level, adds "Math" under it and caches both paths.
		/// </summary>
		private TreeNode GetCategoryNode(string Category)
		{
			TreeNode node = null;
			if (categories.TryGetValue(Category, out node))
				return node;

			int indx = Category.LastIndexOf("|");
			if (indx == -1)
				node = Nodes.Add(Category);
			else
			{
				string parentCat = Category.Substring(0, indx);
				string name = Category.Substring(indx + 1);
				TreeNode parentNode = GetCategoryNode(parentCat);
				node = parentNode.Nodes.Add(name);
			}
			categories.Add(Category, node);
			node.BackColor = UI.Tools.MixColor(this.BackColor, this.ForeColor, 8);

			return node;
		}

		/// <summary>
		/// Only FillIndicators reads this, so names passed to AddNames appear at the next rebuild.
		/// </summary>
		private IEnumerable<NameSolver> NameSolvers;
		public void AddNames(IEnumerable<NameSolver> list)
		{
			NameSolvers = list;
		}
	}
}
