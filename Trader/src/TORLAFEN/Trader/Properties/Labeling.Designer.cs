namespace TORLAFEN.Trader.Properties
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Labeling
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Labeling()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("TORLAFEN.Trader.Properties.Labeling", typeof(Labeling).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AccountStatementUrl
        {
            get { return ResourceManager.GetString("AccountStatementUrl", resourceCulture); }
        }

        internal static System.Drawing.Icon AppIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("AppIcon", resourceCulture);
                return (System.Drawing.Icon)obj;
            }
        }

        internal static string AppTitle
        {
            get { return ResourceManager.GetString("AppTitle", resourceCulture); }
        }

        internal static string ChartsActivate
        {
            get { return ResourceManager.GetString("ChartsActivate", resourceCulture); }
        }

        internal static string ContactUsUrl
        {
            get { return ResourceManager.GetString("ContactUsUrl", resourceCulture); }
        }

        internal static string ContractListUrl
        {
            get { return ResourceManager.GetString("ContractListUrl", resourceCulture); }
        }

        internal static string ContractMarginsUrl
        {
            get { return ResourceManager.GetString("ContractMarginsUrl", resourceCulture); }
        }

        internal static string ContractSpecsUrl
        {
            get { return ResourceManager.GetString("ContractSpecsUrl", resourceCulture); }
        }

        internal static string GlossaryRename
        {
            get { return ResourceManager.GetString("GlossaryRename", resourceCulture); }
        }

        internal static string GlossaryUrl
        {
            get { return ResourceManager.GetString("GlossaryUrl", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Logo
        {
            get
            {
                object obj = ResourceManager.GetObject("Logo", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static string NewAccountUrl
        {
            get { return ResourceManager.GetString("NewAccountUrl", resourceCulture); }
        }

        internal static string QuickStartUrl
        {
            get { return ResourceManager.GetString("QuickStartUrl", resourceCulture); }
        }

        internal static string SupportEmail
        {
            get { return ResourceManager.GetString("SupportEmail", resourceCulture); }
        }

        internal static string UsersGuideUrl
        {
            get { return ResourceManager.GetString("UsersGuideUrl", resourceCulture); }
        }

        internal static string BrandId
        {
            get { return ResourceManager.GetString("BrandId", resourceCulture); }
        }

        internal static string ExcelAddInUrl
        {
            get { return ResourceManager.GetString("ExcelAddInUrl", resourceCulture); }
        }

        internal static string RemoteSupportEmail
        {
            get { return ResourceManager.GetString("RemoteSupportEmail", resourceCulture); }
        }

        internal static string CompanyName
        {
            get { return ResourceManager.GetString("CompanyName", resourceCulture); }
        }
    }
}
