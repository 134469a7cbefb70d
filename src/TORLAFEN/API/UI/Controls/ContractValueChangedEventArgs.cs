/*
 * Event data that carries one settable Contract for handlers.
 */
using System;

namespace TORLAFEN.API.UI.Controls
{
    public class ContractValueChangedEventArgs : EventArgs
    {
        public TORLAFEN.API.Contract Contract { get; set; }
    }
}
