namespace TORLAFEN.API.UI.Controls
{
    /// <summary>
    /// The contract combo of the simple tickets and dialogs; ContractCombo gives the combo itself
    /// to callers that set its text.
    /// </summary>
    public class ContractSelectorCombo : ContractCombo
    {
        public ContractCombo ContractCombo
        {
            get { return this; }
        }
    }
}
