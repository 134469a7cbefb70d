/*
 * Contract for an editor control that builds and validates a filter condition.
 */
using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
    public interface IConditionDesigner
    {
        Control Control { get; }
        bool IsValid();
        bool ShowButtons { get; }
        void OK();
    }
}
