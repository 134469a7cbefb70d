/*
 * Single-selection list of update jobs, drawn with the RollbackJobView columns.
 */
using TORLAFEN.UI.View;


namespace TORLAFEN.API.UI
{
    public class RollbackJobListView : ExtEditableListView<UpdateJob, UpdateJobList, RollbackJobView>
    {
        public RollbackJobListView()
        {
            MultiSelect = false;
        }
    }
}
