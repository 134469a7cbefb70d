/*
 * Finds and selects the next node in a WinForms tree whose text matches. The search walks
 * depth-first in pre-order from the selected node through all nodes, including collapsed ones, and
 * wraps around to the first root. When a node matches, it becomes the selection and is scrolled
 * into view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORLAFEN.API.UI
{
    static class TreeViewSearcher
    {
        /// <summary>
        /// Tries a case-insensitive prefix match over the whole cycle first, and only if none is
        /// found tries a substring match. A prefix match far away therefore wins over a nearer
        /// substring match.
        /// </summary>
        static public bool FindNext(TreeView treeView, string text, bool current)
        {
            bool res
                = FindNext(treeView,
                delegate(string item)
                {
                    return item.StartsWith(text, StringComparison.InvariantCultureIgnoreCase);
                },
                current);

            if (!res)
                res = FindNext(treeView,
                delegate(string item)
                {
                    return item.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0;
                },
                current);

            return res;
        }

        /// <summary>
        /// When current is true the selected node itself can match; when false the search starts at
        /// the node after it.
        /// </summary>
        static public bool FindNext(TreeView treeView, Predicate<string> predicate, bool current)
        {
            if (treeView.Nodes.Count == 0)
                return false;
            foreach (TreeNode node in EnumAllNodes(treeView, treeView.SelectedNode, !current))
            {
                if (predicate(node.Text))
                {
                    treeView.SelectedNode = node;
                    node.EnsureVisible();
                    return true;
                }
            }
            return false;
        }

        static public IEnumerable<TreeNode> EnumAllNodes(TreeView treeView)
        {
            return EnumAllNodes(treeView, null);
        }

        /// <summary>
        /// Drops only the first yielded node, which is the start node.
        /// </summary>
        static public IEnumerable<TreeNode> EnumAllNodes(TreeView treeView, TreeNode startNode, bool ignoreStartNode)
        {
            foreach (TreeNode nd in EnumAllNodes(treeView, startNode))
            {
                if (!ignoreStartNode)
                    yield return nd;
                else
                    ignoreStartNode = false;
            }
        }

        /// <summary>
        /// Yields each node once, beginning at startNode (or the first root when it is null), and
        /// stops when the walk returns to startNode.
        /// </summary>
        static public IEnumerable<TreeNode> EnumAllNodes(TreeView treeView, TreeNode startNode)
        {
            if (treeView.Nodes.Count == 0)
                yield break;

            if (startNode == null)
                startNode = treeView.Nodes[0];
            TreeNode curNode = startNode;

            do
            {
                yield return curNode;

                // The walk goes to the first child, else to the next sibling, else up to the
                // nearest ancestor that has a next sibling.
                if (curNode.Nodes.Count > 0)
                    curNode = curNode.Nodes[0];
                else if (curNode.NextNode != null)
                    curNode = curNode.NextNode;
                else
                {
                    while (curNode.Parent != null && curNode.Parent.NextNode == null)
                        curNode = curNode.Parent;
                    // After the last node the walk comes back to the first root.
                    curNode = curNode.Parent != null ? curNode.Parent.NextNode : null;
                }

                if (curNode == null)
                    curNode = treeView.Nodes[0];
            }
            while (curNode != startNode);
        }
    }
}
