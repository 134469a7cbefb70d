using System;

namespace TORLAFEN.UI.Layout
{
    /// <summary>
    /// Allow or not the access to the panel
    /// </summary>
    public abstract class PanelAccessibilityAttribute : Attribute
    {
        /// <summary>
        /// Gets a value indicating if the panel can be accessed.
        /// </summary>
        public abstract bool Accessible { get; }
    }
}
