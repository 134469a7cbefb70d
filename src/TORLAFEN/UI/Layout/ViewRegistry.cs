/*
 * Keeps one Category per registered panel type in a list sorted by key. Each Category holds the
 * live views of its type plus a list of recently closed ones. The type indexer finds or creates
 * the Category, and creating one needs a BusinessPanelAttribute. Category.CreateNewView reuses a
 * closed view or asks the attribute for a new one, sizes it, has ViewManager build its container
 * and adds it. Views leave through Remove or RemoveAndSaveInRecent, which BasePanel.Close calls,
 * or all at once through Clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace TORLAFEN.UI.Layout
{
    internal class ViewRegistry : IEnumerable
    {
        private readonly SortedList<string, Category> _categories = new SortedList<string, Category>();

        public Category this[Type type]
        {
            // Null and BasePanel itself never get a category.
            get
            {
                if (type == null || type == typeof (BasePanel))
                    return null;

                // Manually specify order in case of 'recursive' typenames
                var keys = new[]
                            {
                                type.Name, 
                                type.FullName, 
                                string.Format("{0}_{1}", type.FullName, type.Assembly.GetName().Version)
                            };

                // Search prior existence
                Category cat;
                // A key counts as a hit only if the stored category belongs to this exact type.
                // For example, if an existing A.Grid holds the key "Grid", a new B.Grid type is
                // checked under "B.Grid" next.
                for (int i = 0; i < keys.Length; ++i)
                    if (_categories.TryGetValue(keys[i], out cat) && cat.PanelType == type)
                        return cat;

                // Create a new one
                cat = new Category(type);
                // The new category is stored under the first key still free, so clashing short
                // names fall back to the full name and then to the name plus assembly version. If
                // all three keys are taken, the category is returned without being stored.
                for (var i = 0; i < keys.Length; ++i)
                {
                    if (!_categories.ContainsKey(keys[i]))
                    {
                        _categories.Add(keys[i], cat);
                        break;
                    }
                }
                return cat;
            }
        }

        public Category this[string typename]
        {
            // Looks up an exact key (short name, full name or versioned full name) without
            // creating anything.
            get { return _categories.ContainsKey(typename) ? _categories[typename] : null; }
        }

        public void Clear()
        {
            // Clears every category without closing containers, but the categories stay
            // registered.
            foreach (Category category in _categories.Values)
                category.Clear(false);
        }

        /// <summary>
        /// ReplacedOldCategory may hold "name@header". A category then matches only a node with
        /// that name whose HeaderText child, trimmed, equals the header part. Without "@", matching
        /// the node name alone is enough, and the first match in key order wins.
        /// </summary>
        internal Category GetNewVersionCategory(XmlElement oldNode)
        {
            string nodeName = oldNode.Name;
            foreach (Category category in this)
            {
                string headerText = null;
                string oldCategory = category.ReplacedOldCategory;
                if (!string.IsNullOrEmpty(category.ReplacedOldCategory) && category.ReplacedOldCategory.Contains("@"))
                {
                    oldCategory = category.ReplacedOldCategory.Split('@')[0];
                    headerText = category.ReplacedOldCategory.Split('@')[1];
                }
                if (oldCategory == nodeName)
                {
                    if (headerText == null || oldNode.SelectSingleNode("HeaderText").InnerText.Trim() == headerText)
                    {
                        return category;
                    }
                }
            }
            return null;
        }

        private Type GetRegisteredType(Type type)
        {
            BusinessPanelAttribute attr = GetBusinessPanelAttribute(type);
            if (attr != null)
                foreach (Category reg in _categories.Values)
                    if (reg.Attribute.Category == attr.Category)
                        return reg.PanelType;
            return type;
        }

        private static BusinessPanelAttribute GetBusinessPanelAttribute(Type panelType)
        {
            object[] attr = panelType.GetCustomAttributes(typeof(BusinessPanelAttribute), true);
            return attr.Length > 0 ? attr[0] as BusinessPanelAttribute : null;
        }

        public IEnumerator GetEnumerator()
        {
            return _categories.Values.GetEnumerator();
        }

        /// <summary>
        /// Holds the views of one panel type in order of addition, plus the recently closed views
        /// saved for reuse.
        /// </summary>
        public class Category : IEnumerable<BasePanel>, IComparable<Category>
        {
            private readonly Type _panelType;
            private readonly List<BasePanel> _views = new List<BasePanel>();

            internal DateTime IntroductionDate = DateTime.MinValue;
            public SavedPanelCollection RecentlyClosedViews = new SavedPanelCollection();
            internal string ReplacedOldCategory = String.Empty;

            public Category(Type panelType)
            {
                _panelType = panelType;
                ShowInViewMenu = true;
                // Reads the attribute through reflection, so registering a type that has no
                // BusinessPanelAttribute throws.
                if (Attribute == null)
                    throw new Exception("Registered business panel must have BusinessPanel attribute: " + _panelType.Name);
            }

            public BusinessPanelAttribute Attribute
            {
                get { return GetBusinessPanelAttribute(_panelType); }
            }

            public bool Accessible
            {
                get
                {
                    // A PanelAccessibilityAttribute on the type that reports false also hides it,
                    // as does the base BasePanel type.
                    if (_panelType == typeof(BasePanel))
                        return false;
                    foreach (var attr in _panelType.GetCustomAttributes(true))
                    {
                        var paa = attr as PanelAccessibilityAttribute;
                        if (paa != null && !paa.Accessible)
                            return false;
                    }
                    return true;
                }
            }

            public BasePanel FirstVisible
            {
                get
                {
                    // Prefers a view that is visible and on screen, then any view on screen, then
                    // the first one added, and returns null when there are no views.
                    BasePanel view =
                        _views.Find(delegate(BasePanel view2) { return view2.Visible && ViewManager.IsOnScreen(view2); })
                        ??
                        _views.Find(ViewManager.IsOnScreen);
                    if (view == null)
                        view = First;
                    return view;
                }
            }

            public XmlElement Prototype { get; set; }

            public bool ShowInViewMenu { get; set; }

            public BasePanel First
            {
                get { return _views.Count > 0 ? _views[0] : null; }
            }

            public int Count
            {
                get { return _views.Count; }
            }

            public Type PanelType
            {
                get { return _panelType; }
            }

            public IEnumerator<BasePanel> GetEnumerator()
            {
                return _views.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _views.GetEnumerator();
            }

            /// <summary>
            /// Orders by the attribute's Order, then the localized category, then the type name.
            /// The hash code only breaks remaining ties.
            /// </summary>
            public int CompareTo(Category other)
            {
                int cmp = Attribute.Order.CompareTo(other.Attribute.Order);
                if (cmp == 0)
                    cmp = Attribute.Category.CompareTo(other.Attribute.Category);
                if (cmp == 0)
                    cmp = PanelType.Name.CompareTo(other.PanelType.Name);
                if (cmp == 0)
                    cmp = GetHashCode().CompareTo(other.GetHashCode());
                return cmp;
            }

            public void UpdateShortcuts()
            {
                foreach (BasePanel panel in _views)
                    panel.UpdateShortcuts();
            }

            /// <summary>
            /// A view that is already present is ignored, so shortcuts load and ViewAdded is raised
            /// once per view.
            /// </summary>
            public void Add(BasePanel view)
            {
                if (!_views.Contains(view))
                {
                    view.UpdateShortcuts();
                    _views.Add(view);
                    ViewManager.Manager.RaiseViewAdded(view);
                }
            }

            /// <summary>
            /// Detaches and disposes every view's container, or closes it when undockContainers is
            /// set. Each view then gets a removal event, a visibility check and disposal, and the
            /// views and recent lists are emptied.
            /// </summary>
            public void Clear(bool undockContainers)
            {
                Prototype = null;
                _views.ForEach(view =>
                                   {
                                       DockContainer container = view.DockContainer;
                                       if (container != null)
                                       {
                                           // Unlinking the view from its container first means
                                           // closing or disposing the container does not reach the
                                           // view directly.
                                           container.Contained = null;
                                           if (undockContainers)
                                               container.Close(false);
                                           else
                                           {
                                               container.Parent = null;
                                               container.Dispose();
                                           }
                                       }
                                       ViewManager.Manager.RaiseViewRemoved(view);
                                       view.CheckShowStatus();
                                       view.Dispose();
                                   });
                _views.Clear();
                RecentlyClosedViews.Clear();
            }

            public BasePanel CreateNewView()
            {
                BasePanel newView = null;
                // Only types that allow a single instance reuse the most recently closed view.
                // Multi-instance types always go through the attribute, and FirstVisible serves as
                // the clone source.
                if (!Attribute.Multiple)
                    newView = RecentlyClosedViews.ExtractLatest();
                if (newView == null)
                    newView = Attribute.CallNewViewRequest(_panelType, FirstVisible);
                if (newView != null)
                {
                    // A size the attribute gives is the new view's own.
                    if (Attribute.DefaultWidth > 0) newView.Width = Attribute.DefaultWidth;
                    if (Attribute.DefaultHeight > 0) newView.Height = Attribute.DefaultHeight;
                    // The container is built before the view is added, so listeners of ViewAdded
                    // see the view already docked.
                    ViewManager.Manager.CreateContainer(newView);
                    Add(newView);
                }
                return newView;
            }

            internal void Remove(BasePanel basePanel)
            {
                _views.Remove(basePanel);
            }

            /// <summary>
            /// Keeps the closed view so that CreateNewView can hand it back for single-instance
            /// types.
            /// </summary>
            internal void RemoveAndSaveInRecent(BasePanel basePanel)
            {
                _views.Remove(basePanel);
                RecentlyClosedViews.Add(basePanel, this);
            }
        }
    }
}
