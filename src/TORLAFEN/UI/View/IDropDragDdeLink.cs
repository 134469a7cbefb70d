using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// What links a list's rows to a spreadsheet by dragging (the DDE server's manager): a
    /// dragged row gives its cells' DDE links, each row found by its id field under the handler's
    /// name.
    /// </summary>
    public interface IDropDragDdeLinkSupport
    {
        void Register<T, TExtList>(BaseExtListView<T, TExtList> listView, Field<T, string>.ReadCallback idField, string handler, params string[] constantFields)
            where T : class where TExtList : BaseExtList<T>, new();

        void Register<T, TData, TExtList>(BaseExtListView<T, TExtList> listView, Field<T, string>.ReadCallback idField, string handler, Converter<T, IEnumerable<TData>> dataConverter, params string[] constantFields)
            where T : class where TExtList : BaseExtList<T>, new();

        void RegisterInverse<T, TExtList, TView>(InverseListView<T, TExtList, TView> listView, Field<T, string>.ReadCallback idField, string handler, params string[] constantFields)
            where T : class where TExtList : BaseExtList<T>, new() where TView : ExtView<T>, new();
    }

    /// <summary>
    /// A panel whose lists can be dragged to a spreadsheet: it registers them with the DDE support
    /// when the panel is opened.
    /// </summary>
    public interface IDropDragDdeLinkView
    {
        void Initialize(IDropDragDdeLinkSupport support);
    }
}
