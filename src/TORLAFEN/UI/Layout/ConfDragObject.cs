/*
 * Carries what is being dragged during toolbar editing: either an existing strip item or a tree
 * node. Each constructor sets one field, and the other stays null for drop handlers to test.
 */
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
    class ConfDragObject
    {
        ToolStripItem _Item;
        BaseNode _Node;

        public ConfDragObject(ToolStripItem Item)
        {
            _Item = Item;
        }
        public ConfDragObject(BaseNode Node)
        {
            _Node = Node;
        }

        public ToolStripItem Item
        {
            get
            {
                return _Item;
            }
        }

        public BaseNode Node
        {
            get
            {
                return _Node;
            }
        }
    }
}
