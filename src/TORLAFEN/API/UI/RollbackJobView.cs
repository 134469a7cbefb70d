/*
 * Column layout for rollback jobs: version and formatted update date. The date comes from
 * UpdateInfo.Value, so each listed job needs UpdateInfo present.
 */
using System;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class RollbackJobView : ExtView<UpdateJob>
    {
        public RollbackJobView() : base(ThisColumn,
            new Column<string>("Version", o => o.NewVersion),
            new Column<DateTime>("Update date", Singleton<ShortDateFormatter>.Instance, o => o.UpdateInfo.Value.UpdateDate))
        {
        }
    }
}
