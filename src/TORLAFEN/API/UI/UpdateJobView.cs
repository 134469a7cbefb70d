/*
 * Defines the update list's columns. Type checks Rollback before Mandatory, so a critical rollback
 * shows as Rollback. The Update checkbox is disabled for critical or rollback jobs; otherwise it
 * toggles ShouldUpdate, which raises ShouldUpdateChanged.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class UpdateJobView : ExtView<UpdateJob>
	{
		public UpdateJobView() : base(ThisColumn,
			new Column<string>("Title"),
			new Column<string>("Installed Version", "InstalledVersion"),
			new Column<string>("New Version", "NewVersion"), 
			new Column<string>("Type", item=>item.IsRollback? "Rollback" : (item.IsCritical? "Mandatory" : "Optional")),
			new CheckBoxColumn<UpdateJob, bool>("Update", "ShouldUpdate", item=> item.IsCritical||item.IsRollback? CheckBoxCellState.Disabled : (item.ShouldUpdate? CheckBoxCellState.Checked : CheckBoxCellState.Unchecked), item=>{item.ShouldUpdate = !item.ShouldUpdate;}),
			new Column<string>("Progress")
			)
		{
		}
	}
}
