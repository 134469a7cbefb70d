/*
 * Registers a DDE handler that always reports itself valid and adds no data properties beyond its
 * base class.
 */
namespace TORLAFEN.DDE
{
    /// <summary>
    /// Summary description for BalanceHandler.
    /// </summary>
    [Constant(false)]
    public class BalanceHandler : DdeHandler
    {
        internal BalanceHandler(AdvisedValue value, Definition def)
            :base(value, def)
		{
		}

        public override bool Valid
        {
            get { return true; }
        }
    }
}
