/*
 * Colors an instruction red when it is checked and the first current fill with the same price has
 * a negative ToBeAllocated; otherwise the base Colorer decides. Both inputs are delegates, so the
 * fills and the check state are read afresh on each call.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using System.Collections.Generic;
using TORLAFEN.UI.View;
using TORLAFEN.UI;
using BRIRETO.CommLib;
using System.Drawing;

namespace TORLAFEN.API.UI.Dialogs.PostAllocation
{
    public class QtyColorer: Colorer<Instruction>
    {
        TORLAFEN.Func<IEnumerable<Fill>> _currentFills;
        TORLAFEN.Func<Instruction, bool> _isChecked;

        public QtyColorer(TORLAFEN.Func<IEnumerable<Fill>> currentFills, TORLAFEN.Func<Instruction, bool> isChecked)
        {
            _currentFills = currentFills;
            _isChecked = isChecked;
        }

        public override Color Get(Instruction item)
        {
            if (_isChecked(item))
            {
                Fill fill = _currentFills().FirstOrNull(f => f.Price == item.Price);
                if(fill != null && fill.ToBeAllocated < 0)
                {
                    return Color.Red;
                }
            }
            return base.Get(item);
        }
    }
}
