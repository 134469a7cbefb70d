using System.Globalization;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Tools menu item choosing the UI language: English or the language of the system.
	/// </summary>
	public class LanguageSelectMenuItem : ToolStripMenuItem
	{
		public LanguageSelectMenuItem()
		{
			Text = Resources.Localize("Language");
			foreach (var culture in new[] { CultureInfo.GetCultureInfo("en"), CultureManager.OSCulture })
			{
				var c = culture;
				var item = new ToolStripMenuItem(c.NativeName, null, (s, e) => CultureManager.SelectedCulture = c);
				item.Checked = CultureManager.IsCurrentCulture(c);
				DropDownItems.Add(item);
			}
		}
	}
}
