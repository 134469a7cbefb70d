using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.UI.Actions
{
	/// <summary>
	/// The action groups of an action list; a group added here joins the list with its actions.
	/// </summary>
	public class ActionGroupCollection : CollectionBase
	{
		private readonly ActionList _actionList;

		public ActionGroupCollection(ActionList actionList)
		{
			_actionList = actionList;
		}

		public ActionGroup this[int index]
		{
			get { return (ActionGroup)List[index]; }
		}

		public new IEnumerator<ActionGroup> GetEnumerator()
		{
			foreach (ActionGroup group in List)
				yield return group;
		}

		public int Add(ActionGroup group)
		{
			return List.Add(group);
		}

		public void AddRange(ActionGroup[] groups)
		{
			foreach (var group in groups)
				Add(group);
		}

		public bool Contains(ActionGroup group)
		{
			return List.Contains(group);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((ActionGroup)value).ActionList = _actionList;
			base.OnInsertComplete(index, value);
		}
	}
}
