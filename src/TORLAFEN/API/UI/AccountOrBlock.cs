/*
 * Puts either a single account or an allocation block behind one interface, reading positions and
 * balances from whichever is set. Every constructor funnels into the private one, which takes Spec
 * from the account, else the block name, else empty, and builds the three position lists.
 * Equality, hashing, ordering and Key all use Spec alone. Implicit conversions wrap an Account or
 * AllocationBlock in a new instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TORLAFEN.API.Bases;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI {
    [Localized]
    public class AccountOrBlock : IAccountOrBlock, INamed, IKeyed<string>, IComparable<IAccountOrBlock> {
        private readonly IPositionWrapperList _avgPositions;
        private readonly IPositionWrapperList _detailedPositions;
        private readonly IPositionWrapperList _summaryPositions;

        public Account Account { get; private set; }
        public AllocationBlock AllocationBlock { get; private set; }

        public AccountOrBlock(Account account) : this(account, null, account, null) { }

        /// <summary>
        /// Builds a Percent block named by the spec and adds each account with a weight of 1.
        /// </summary>
        public AccountOrBlock(string spec, IEnumerable<Account> accounts) : this(new AllocationBlock(spec, AllocationRule.Percent)) {
            foreach (var a in accounts) {
                AllocationBlock.Add(a, 1);
            }
        }

        public AccountOrBlock(Account account, IAccountOrBlock parent) : this(account, null, account, parent) { }

        public AccountOrBlock(AllocationBlock allocationBlock, Account topAccount) : this(null, allocationBlock, topAccount, null) { }

        public AccountOrBlock(AllocationBlock allocationBlock) : this(null, allocationBlock, null, null) { }

        /// <summary>
        /// Takes both the order's account and block; when a block is set the block-style position
        /// lists are used, while Spec still comes from the account if present.
        /// </summary>
        public AccountOrBlock(Order order) : this(order.Account, order.AllocationBlock, null, null) { }

        private AccountOrBlock(Account account, AllocationBlock block, Account topAccount, IAccountOrBlock parent) {
            Spec = account != null ? account.Spec : (block != null ? block.Name : string.Empty);
            Account = account;
            AllocationBlock = block;
            Parent = parent;
            Top = topAccount;
            // Without a block an account is required, and its summary list is the same object as
            // its average list.
            if (AllocationBlock == null) {
                if (Account == null)
                    throw new ArgumentNullException("account");
                _avgPositions = new OrdinaryPositionWrapperList(this);
                _summaryPositions = _avgPositions;
                _detailedPositions = new OrdinaryDetailedPositionWrapperList(this);
                return;
            }
            // A block gets separate average and summary lists that differ only in the onlySummary
            // flag.
            _avgPositions = new ABPositionListWrapper(this, false);
            _summaryPositions = new ABPositionListWrapper(this, true);
            _detailedPositions = new OrdinaryDetailedPositionWrapperList(this);
        }

        public string Spec { get; private set; }
        /// <summary>
        /// A block needs its total lots but at least 1; TotalLots 0 gives 1, TotalLots 5 gives 5.
        /// </summary>
        public int MinQty => AllocationBlock == null ? 1 : Math.Max(AllocationBlock.TotalLots, 1);

        public IPositionWrapperList AvgPositions => _avgPositions;

        public IPositionWrapperList SummaryPositions => _summaryPositions;

        public IPositionWrapperList DetailedPositions => _detailedPositions;

        /// <summary>
        /// Uses the account when set; a block-only instance reads from the block.
        /// </summary>
        public Balance TotalBalance => Account == null ? AllocationBlock.TotalBalance : Account.TotalBalance;
        public BalanceList Balances => Account == null ? AllocationBlock.Balances : Account.Balances;

        public IAccountOrBlock Parent { get; private set; }
        public Account Top { get; private set; }

        /// <summary>
        /// Yields the single account, or each account in the block's items.
        /// </summary>
        public IEnumerable<Account> All {
            get {
                if (Account != null) {
                    yield return Account;
                    yield break;
                }
                foreach (var item in AllocationBlock.Items) {
                    yield return item.Account;
                }
            }
        }

        public string DisplayName {
            get {
                if (AllocationBlock != null)
                    return AllocationBlock.Name;
                // Post-allocation accounts with some permission show a generic label when wash
                // accounts exist, adding the CH value only when there is more than one.
                if (Account != null && Account.Type == AccountType.PostAllocation && Account.PostAllocationPermission != PostAllocationPermission.None && TORLAFENClient.Global.WashAccounts.Count > 0)
                    return "Post Allocation" + (TORLAFENClient.Global.WashAccounts.Count > 1 ? $" ({Account.CH})" : "");
                return Spec;
            }
        }
        public Currency BaseCurrency => Account == null ? Currency.Default : Account.BaseCurrency;

        public override string ToString() => DisplayName;

        public override bool Equals(object obj) {
            return obj is IAccountOrBlock aob && aob.Spec == Spec;
        }

        public override int GetHashCode() {
            return Spec.GetHashCode();
        }

        public static explicit operator Account(AccountOrBlock aob) => aob.Account;

        public static implicit operator AccountOrBlock(Account account) => new AccountOrBlock(account);

        public static implicit operator AllocationBlock(AccountOrBlock aob) => aob.AllocationBlock;

        public static implicit operator AccountOrBlock(AllocationBlock ab) => new AccountOrBlock(ab);

        /// <summary>
        /// A null instance equals only a null account; otherwise the wrapped Account is compared,
        /// so a block-only instance matches a null account.
        /// </summary>
        public static bool operator ==(Account account, AccountOrBlock accountOrBlock) {
            if (accountOrBlock == null && account == null) return true;
            if (accountOrBlock != null) return accountOrBlock.Account == account;
            return false;
        }

        public static bool operator !=(Account account, AccountOrBlock accountOrBlock) {
            if (accountOrBlock == null && account == null) return false;
            if (accountOrBlock != null) return !(accountOrBlock.Account == account);
            return true;
        }

        /// <summary>
        /// Orders by Spec with the default culture-sensitive string comparison.
        /// </summary>
        public int CompareTo(IAccountOrBlock other) {
            return Spec.CompareTo(other.Spec);
        }

        public string Key => Spec;
    }
}
