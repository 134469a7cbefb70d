/*
 * Presents one account's averaged position in a contract as an IPositionWrapper, reading it from
 * the account's AvgPositions under the contract's PositionContract. Each member forwards to that
 * position when it is present, and otherwise returns a neutral value: zero, an empty fill list, a
 * zero VolPrice, DateTime.MinValue, or figures taken from the contract itself. Nothing is cached,
 * so results always reflect the account's current position collection. Sorting compares contract,
 * then account, then absolute net volume, then date, then source fill IDs.
 */
using System;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
    public class AvgNullPositionWrapper : IPositionWrapper
    {
        protected readonly Contract _Contract;
        protected readonly IAccountOrBlock IAccountOrBlock;
        public AvgNullPositionWrapper(IAccountOrBlock account, Contract contract)
        {
            _Contract = contract;
            IAccountOrBlock = account;
        }

        /// <summary>
        /// The lookup is repeated on every access, and the null-conditional members below treat a
        /// null result as "no position".
        /// </summary>
        protected IPositionWrapper Position => IAccountOrBlock.AvgPositions[_Contract.PositionContract];

        #region IPositionWrapper Members
        public double CurrencyCostBasis => Position?.CurrencyCostBasis ?? 0;
        public double CostBasis => Position?.CostBasis ?? 0;
        public double CurrencyMarketValue => Position?.CurrencyMarketValue ?? 0;
        public double MarketValue => Position?.MarketValue ?? 0;
        public override bool Equals(object obj)
        {
            if (obj is AvgNullPositionWrapper)
            {
                var wrapper = obj as AvgNullPositionWrapper;
                // Two wrappers are equal when contract and account match and the looked-up
                // positions are either both null or equal to each other.
                return _Contract.Equals(wrapper.Contract) && Account.Equals(wrapper.Account) && ((Position == null && wrapper.Position == null) || (Position != null && Position.Equals(wrapper.Position)));
            }
            return false;
        }
        public override int GetHashCode()
        {
            // Uses only contract and account, which equal wrappers always share, so the hash stays
            // consistent with Equals.
            return _Contract.GetHashCode() + IAccountOrBlock.GetHashCode();
        }

        public PositionFillList Fills => Position?.Fills ?? new PositionFillList();
        public IAccountOrBlock Account => IAccountOrBlock;
        public Contract Contract => _Contract;
        /// <summary>
        /// Without a position, this falls back to the contract's own PositionContract, and
        /// ContractKind below follows the same fallback.
        /// </summary>
        public Contract PositionContract => Position?.PositionContract ?? Contract.PositionContract;

        public double RealizedCommissions => Position?.RealizedCommissions ?? 0.0;
        public double OpenCommissions => Position?.OpenCommissions ?? 0.0;
        public VolPrice Long => Position?.Long ?? new VolPrice(0, 0);
        public VolPrice Short => Position?.Short ?? new VolPrice(0, 0);
        public VolPrice Net => Position?.Net ?? new VolPrice(0, 0);
        public VolPrice Prev => Position?.Prev ?? new VolPrice(0, 0);
        public double CurrencyNetGain => Position?.CurrencyNetGain ?? 0;
        public double NetGain => Position?.NetGain ?? 0;
        public double CurrencyOTE => Position?.CurrencyOTE ?? 0;
        public double OTE => Position?.OTE ?? 0;
        public double CurrencyGain => Position?.CurrencyGain ?? 0;
        public double Gain => Position?.Gain ?? 0;
        public double CurrencySettlePnL => Position?.CurrencySettlePnL ?? 0;
        public double SettlePnL => Position?.SettlePnL ?? 0;
        public double CurrencyHypoPnL => Position?.CurrencyHypoPnL ?? 0;
        public double HypoPnL => Position?.HypoPnL ?? 0;

        public double MarketPrice => Position?.MarketPrice ?? 0;
        public DateTime Date => Position?.Date ?? DateTime.MinValue;
        public string DisplayContractSymbol => Position?.DisplayContractSymbol ?? _Contract.PositionContract.Symbol;
        public bool Detailed => Position != null && Position.Detailed;
        public double ContractSize => Position?.ContractSize ?? Contract.ContractSize;
        public ContractKind ContractKind => PositionContract.BaseContract.ContractKind;
        public PositionTime Time => Position?.Time ?? PositionTime.Empty;
        public DateTime ErrorDate { get; set; }
        public double InitialMargin => Position?.InitialMargin ?? 0;
        public double MaintenanceMargin => Position?.MaintenanceMargin ?? 0;
        public double CurrencyInitialMargin => Position?.CurrencyInitialMargin ?? 0;
        public double CurrencyMaintenanceMargin => Position?.CurrencyMaintenanceMargin ?? 0;

        /// <summary>
        /// Parent is always null, so Reset has no effect.
        /// </summary>
        public IPositionWrapper Parent => null;

        public void Reset()
        {
            Parent?.Reset();
        }
        #endregion

        #region IComparable Members

        public int CompareTo(object y)
        {
            // Any argument that is not an IPositionWrapper becomes null and therefore compares as
            // -1.
            return CompareTo(y as IPositionWrapper);
        }

        #endregion

        #region IComparable<IPositionWrapper> Members

        public virtual int CompareTo(IPositionWrapper another)
        {
            // A null argument sorts after this wrapper.
            if (another == null) return -1;
            int result = Singleton<ContractComparer>.Instance.Compare(Contract, another.Contract);
            if (result == 0)
            {
                result = Account.CompareTo(another.Account);
                if (result != 0) return result;
                // Compares the absolute net volume. For example, Long 5 and Short 2 give 3, and
                // Long 1 and Short 4 also give 3, so the order falls through to Date.
                result = Math.Abs(Long.Volume - Short.Volume).CompareTo(Math.Abs(another.Long.Volume - another.Short.Volume));
            }
            if (result == 0) result = Date.CompareTo(another.Date);
            if (result == 0) // for the unrealized ContractPositionWrapper, each contractWrapper has 2 PositionFill at most. 
            {
                int fillID = 0, anotherFillID = 0;
                // Examines at most the first two fills. A fill ID keeps its previous value when a
                // fill is missing or has no SourceFill, so a single fill is effectively compared
                // twice against the other side's second ID.
                for (int i = 0; i < 2; i++)
                {
                    if (i < Fills.Count && Fills[i].SourceFill != null)
                        fillID = Fills[i].SourceFill.ID;
                    if (i < another.Fills.Count && another.Fills[i].SourceFill != null)
                        anotherFillID = another.Fills[i].SourceFill.ID;
                    result = fillID.CompareTo(anotherFillID);
                    if (result != 0) break;
                }
            }
            return result;
        }

        #endregion
    }

}
