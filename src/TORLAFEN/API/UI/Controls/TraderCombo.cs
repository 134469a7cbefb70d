/*
 * Combo box of Trader items over TraderExtList that sets m_Anywhere on construction.
 */
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI.Controls
{
    public class TraderCombo : ExtListCombo<Trader, TraderExtList>
    {
        public TraderCombo() { m_Anywhere = true; }
    }
}
