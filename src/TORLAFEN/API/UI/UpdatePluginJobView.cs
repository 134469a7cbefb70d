/*
 * Column layout for plugin update jobs: an Install checkbox, the plugin title, a User Guide link
 * shown only when a manual URL exists, and an empty Progress column. The checkbox shows as
 * semi-checked for jobs whose UpdateInfo isn't new. Clicking the checkbox toggles ShouldUpdate
 * regardless of that state.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class UpdatePluginJobView : ExtView<UpdateJob>
    {
        public UpdatePluginJobView()
            : base(ThisColumn, 
                   new CheckBoxColumn<UpdateJob, bool>("Install", o => o.ShouldUpdate, item => !item.UpdateInfo.Value.IsNew ?
                       CheckBoxCellState.SemiChecked :
                       item.ShouldUpdate ? CheckBoxCellState.Checked : CheckBoxCellState.UnChecked, item => { item.ShouldUpdate = !item.ShouldUpdate; }),
                   new Column<string>("Plugin", o => o.Title),
                   new LinkColumn<UpdateJob, string>("User Guide", 
                    item => item.UserManualUrl.HasValue ? "User Guide" : "",
                    item => item.UserManualUrl.HasValue, 
                    PluginsUpdateDialog.ClickUserGuid),
                   new Column<string>("Progress"))
        {
        }
    }
}
