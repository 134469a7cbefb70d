/*
 * Marks a BasePanel subclass as a registered business panel and carries its settings: category,
 * tab caption, ordering, default size, how many instances are allowed and how new views are made.
 * Category, SuperCategory and TabHeader are localized on every read. CallNewViewRequest is used by
 * BasePanel.CreateNewView and ViewRegistry.Category.CreateNewView to build a new panel: it creates
 * one, clones one, or calls a named static factory on the panel type.
 */
using System;
using System.IO;
using System.Reflection;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.UI.Layout
{
    public class BusinessPanelAttribute : Attribute
    {
        public delegate BasePanel OnNewViewRequest(BasePanel original);

        public bool ActivateInForm;

        public bool CanResizeDockForm { get; set; } = true;

        public bool DefaultShowTools;

        /// <summary>
        /// Values of zero or less mean no default; Category.CreateNewView applies only a positive
        /// size.
        /// </summary>
        public int DefaultHeight = -1;

        public int DefaultWidth = -1;

        public MultipleMode MultipleMode = MultipleMode.Multiple;

        public const string SimpleNewRequest = "new";

        public const string SimpleCloneRequest = "clone";

        public bool MergedMenu;

        /// <summary>
        /// Either SimpleNewRequest, SimpleCloneRequest, the name of a public static method on the
        /// panel type, or empty to disable creation.
        /// </summary>
        public string NewViewRequest = SimpleNewRequest;

        public int Order;

        public bool ReleaseAutoShow;

        private string _category = string.Empty;

        private string _superCategory = string.Empty;

        private string _tabHeader;

        public BusinessPanelAttribute(string category)
        {
            _category = category;
        }

        public string Category
        {
            get { return Resources.Localize(_category); }
            set { _category = value; }
        }

        public string SuperCategory
        {
            // Falls back to the localized Category when no super category is set.
            get
            {
                if (String.IsNullOrEmpty(_superCategory))
                    return Category;

                return Resources.Localize(_superCategory);
            }
            set { _superCategory = value; }
        }

        public bool Multiple
        {
            // Both MultipleMode.Multiple and MultipleMode.MultipleExtendedMenu allow several
            // instances. Any other mode makes Category.CreateNewView try to reuse a recently
            // closed view first.
            get { return (MultipleMode == MultipleMode.Multiple || MultipleMode == MultipleMode.MultipleExtendedMenu); }
        }

        public string TabHeader
        {
            get { return Resources.Localize(_tabHeader); }
            set { _tabHeader = value; }
        }

        public BasePanel CallNewViewRequest(Type panelType, BasePanel original)
        {
            if (String.IsNullOrEmpty(NewViewRequest))
                return null;

            if (NewViewRequest == SimpleNewRequest || NewViewRequest == SimpleCloneRequest)
            {
                BasePanel Panel;
                // A clone is an XML round trip of the original through a string, so only
                // serialized state is copied. When there is no original, a fresh instance is
                // created.
                if (NewViewRequest == SimpleCloneRequest && original != null)
                {
                    var stringWriter = new StringWriter();
                    Serializer.Get(original.GetType()).Serialize(stringWriter, original);

                    var stringReader = new StringReader(stringWriter.ToString());
                    Panel = Serializer.Get(original.GetType()).Deserialize(stringReader) as BasePanel;
                }
                else
                    Panel = Activator.CreateInstance(panelType) as BasePanel;
                return Panel;
            }
            
            // The factory must be public and static, and it receives the original view, which may
            // be null.
            MethodInfo method = panelType.GetMethod(NewViewRequest, BindingFlags.Static | BindingFlags.Public);
            if (method == null)
                throw new Exception(string.Format("Invalid method name: {0}.{1}", panelType.Name, NewViewRequest));
            
            try {
                return method.Invoke(null, new object[] { original }) as BasePanel; 
            }
            catch(TargetInvocationException tie) {
                // The exception thrown inside the factory is rethrown instead of the reflection
                // wrapper.
                throw tie.InnerException;
            }
        }

    }

}
