namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// The stored chart templates: apply one to the panel, or delete it.
	/// </summary>
	internal class ProfileListForm : ListForm
	{
		private ProfileListForm(SimpleChartPanel panel) : base("Templates", "Template")
		{
			foreach (ChartProfile profile in ProfileStorage.Instance.List)
				List.Items.Add(profile.Name).Tag = profile;
			AddButton("Delete", (s, e) =>
			{
				if (Selected != null)
				{
					// The stored template is removed by name, then its row goes.
					ProfileStorage.Instance.Remove(((ChartProfile)Selected.Tag).Name);
					Selected.Remove();
				}
			});
			AddButton("Apply", (s, e) =>
			{
				if (Selected != null)
					panel.ApplyProfile((ChartProfile)Selected.Tag);
			});
		}

		public static void Execute(SimpleChartPanel panel)
		{
			using (ProfileListForm form = new ProfileListForm(panel))
				form.ShowDialog(panel.FindForm());
		}
	}
}
