namespace TORLAFEN.UI.View
{
    public enum ListActionType
    {
        Add,
        Remove,
        Change,
        Reset,
        Progress,
    }

    /// <summary>
    /// Which colours the cells of a list take from the columns' colorers.
    /// </summary>
    public enum CustomColor
    {
        None,
        Fore,
        Back,
    }

    /// <summary>
    /// A list view whose columns the user sets up in a dialog.
    /// </summary>
    public interface IColumnSetupSupport
    {
        bool Execute(string title, bool showSaveAll, out bool saveAll);
        void ResetView();
        ColumnStates ColumnStatesBase { get; }
        string SortColumn { get; set; }
        bool SortReverse { get; set; }
    }

    public interface IColumnSetupListViewContainer
    {
        IColumnSetupSupport ListView { get; }
    }

    public interface IListViewExport
    {
        void ExportToCSV(bool toFile);
    }

    public interface IColumnAutoWidthSupport
    {
        bool ChangeAutoColumnWidthSupported { get; }
        bool AutoColumnWidth { get; set; }
    }
}
