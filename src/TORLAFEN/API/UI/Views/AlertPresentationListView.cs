using TORLAFEN.API.UI.Alerts;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// The columns of the alerts manager: the event or keyword, the filter and time range it
    /// applies in, how it is presented and the sound it plays.
    /// </summary>
    public class AlertPresentationView : ExtView<AlertPresentationDetail>
    {
        public AlertPresentationView()
            : base(ThisColumn,
                new Column<string>("Event", d => d.Keyword),
                new Column<string>("Filter", d => d.Filter),
                new Column<string>("Time Range", d => d.TimeRange != null ? d.TimeRange.ToString() : string.Empty),
                new Column<string>("Presentation", d => Singleton<CamelFormatter<PresentationLevel>>.Instance.Format(d.Level)),
                new Column<string>("Sound", d => d.Sound),
                new Column<bool>("Loop Sound", d => d.LoopSound))
        {
        }

        /// <summary>
        /// Shows the mail group each alert is sent to (when mail is set up).
        /// </summary>
        public void AddEmailColumn()
        {
            AddColumns(new Column<string>("E-mail", d => d.EmailGroup));
        }
    }

    public class AlertPresentationListView : ExtListView<AlertPresentationDetail, AlertPresentationList, AlertPresentationView>
    {
    }
}
