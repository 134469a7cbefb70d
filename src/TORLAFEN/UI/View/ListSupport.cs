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
        // Other spellings: the plain colours, the column colorers' text colours, their back colours.
        Default = None,
        SystemColors = None,
        Forecolor = Fore,
        Foreground = Fore,
        TextColor = Fore,
        Full = Fore,
        Enabled = Fore,
        Always = Fore,
        HFT = Fore,
        Custom = Fore,
        BackColor = Back,
        Background = Back,
        Back1 = Back,
        Alternate = Back,
        AlternateBackColorOnly = Back,
        GrayAndAltenateTextColor = Back,
        Light = Back,
        Gray = Back,
        AlwaysGrey = Back,
        Silver = Back,
        Yellow = Back,
        XP_OLD = Back,
        BidAsk = Back,
        Unpaid = Back,
        OnNonFocusedWindows = Back,
        One = Back,
        Value1 = Back,
        MultilineRows = Back,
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
