namespace TORLAFEN.API
{
	public class StateList : IDList<State>
	{
		protected override int GetID(State item)
		{
			return item.ID;
		}

		/// <summary>
		/// The most recently added state is taken as the order's present one.
		/// </summary>
		public State Current
		{
			get { return Last; }
		}
	}
}
