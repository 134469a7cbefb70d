/*
 * Grid for editing account mappings. The list fills itself from the capture manager's configured
 * AccountMappings when it is built, and the view shows each mapping with a Workspace column read
 * from WorkspaceName and an Account column.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.DalraTor.UI
{
	public class AccountMappingListView : EditableListView<AccountMapping, AccountMappingExtList>
	{
		public AccountMappingListView() : base(new AccountMappingExtView()) { }
	}

	public class AccountMappingExtList : ExtList<AccountMapping>
	{
		public AccountMappingExtList()
		{
			Load(CaptureManager.Instance.Config.AccountMappings);
		}
	}

	public class AccountMappingExtView : ExtView<AccountMapping>
	{
		public AccountMappingExtView() : base(ThisColumn, 
			new Column<string>("Workspace", "WorkspaceName"),
			new Column<string>("Account")
		) { }
	}
}
