using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	public class CommandList : IDList<Command>
	{
		protected override int GetID(Command item)
		{
			return item.ID;
		}

		/// <summary>The command that created the order.</summary>
		public Command CreateCommand
		{
			get
			{
				foreach (var command in this)
					if (command.Type == Data.CommandType.Create)
						return command;
				return null;
			}
		}

		/// <summary>The last command the server has not answered yet, or null.</summary>
		public Command Pending
		{
			get
			{
				Command pending = null;
				foreach (var command in this)
					if (command.State == Data.CommandState.Sent)
						pending = command;
				return pending;
			}
		}
	}
}
