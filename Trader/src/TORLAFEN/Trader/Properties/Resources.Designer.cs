namespace TORLAFEN.Trader.Properties
{
    /// <summary>
    /// The program's images, read from Properties/Resources.resx; an image the file lacks is null.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new System.Resources.ResourceManager("TORLAFEN.Trader.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Globalization.CultureInfo Culture { get; set; }

        internal static System.Drawing.Icon AppIcon
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("AppIcon", Culture); }
        }

        internal static System.Drawing.Bitmap Logo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Logo", Culture); }
        }

        internal static System.Drawing.Bitmap redIcon
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("redIcon", Culture); }
        }
    }
}
