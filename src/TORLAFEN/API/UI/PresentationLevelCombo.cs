/*
 * A PresentationLevel combo built on EnumExtCombo with the shared CamelFormatter instance, whose
 * choices SetAllowedLevels narrows by assigning a new excluded-item list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI
{
    public class PresentationLevelCombo : EnumExtCombo<PresentationLevel>
    {
        public PresentationLevelCombo()
            :base(Singleton<CamelFormatter<PresentationLevel>>.Instance)
        {
        }

        public void SetAllowedLevels(IEnumerable<PresentationLevel> allowedLevels)
        {
            base.ExcludeItems = new List<PresentationLevel>();
            // Assigns Tools.Minus of the base's m_Values and allowedLevels as ExcludeItems, so
            // each call overwrites the list set by any earlier call.
            base.ExcludeItems = Tools.Minus<PresentationLevel>(m_Values, allowedLevels);
        }
    }
}
