/*
 * Colors each item through a replaceable callback, and falls back to the inherited coloring
 * whenever no callback is set.
 */
namespace TORLAFEN.API.UI
{
    using System.Drawing;
    using TORLAFEN.UI.View;

    public class CustomColorColorer<T> : Colorer<T>, ICustomColorColorer<T>
    {
        public CustomColorColorer() { }

        public CustomColorColorer(CustomColorHandler<T> colorCallback)
        {
            this.CustomColorCallback = colorCallback;
        }

        public CustomColorHandler<T> CustomColorCallback
        {
            get;
            set;
        }

        /// <summary>
        /// The callback is read on every call, so a callback assigned later takes effect on the
        /// next color lookup.
        /// </summary>
        public override Color Get(T item)
        {
            if (null == this.CustomColorCallback)
            {
                return base.Get(item);
            }

            return this.CustomColorCallback(item);
        }
    }
}
