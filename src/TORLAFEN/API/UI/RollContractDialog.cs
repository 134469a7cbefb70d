using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Asks for the contract one position rolls into: the roll dialog with that one position.
    /// </summary>
    public static class RollContractDialog
    {
        /// <summary>
        /// The chosen contract, or null when the dialog is cancelled.
        /// </summary>
        public static Contract Execute(IPositionWrapper position)
        {
            List<PositionRoll> rolls = RollContractsDialog.Execute(new List<IPositionWrapper> { position });
            return rolls != null && rolls.Count > 0 ? rolls[0].NewContract : null;
        }
    }
}
