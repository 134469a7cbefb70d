/*
 * Enum combo of BracketPriceType values that raises AfterCreated, with a null sender and null
 * args, right after base control creation completes.
 */
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{

    public class BracketPriceTypeCombo : EnumExtCombo<BracketPriceType>
    {
        public BracketPriceTypeCombo() : base(new EnumFormatter<BracketPriceType>()) { }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (AfterCreated != null)
                AfterCreated.Invoke(null, null);
        }

        public event System.EventHandler AfterCreated;
    }
}
