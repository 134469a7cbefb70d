/*
 * Combo box listing TriggerType values; it adds nothing to EnumExtCombo.
 */
using TORLAFEN;
using TORLAFEN.UI.Controls;
using TORLAFEN.Data;


namespace TORLAFEN.API.UI.Controls
{
	public class TriggerCombo : EnumExtCombo<TriggerType>
	{
        public TriggerCombo()
		{
        }
	}
}
