/*
 * Colors new order drafts by side: light green for Buy, and salmon for every other side.
 */
using System.Drawing;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views {
  public class DraftColorer : Colorer<NewOrderDraft> {
    public override System.Drawing.Color Get(TORLAFEN.API.NewOrderDraft item) {
      if (item.Side != Data.OrderSide.Buy)
        return System.Drawing.Color.Salmon;
      return System.Drawing.Color.LightGreen;
    }
  }
}
