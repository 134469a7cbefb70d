/*
 * Filters accounts by exclusion: Specs holds the Spec strings of accounts to hide, and Test passes
 * an account only when its Spec is absent. Assigning Accounts rebuilds Specs from every known
 * account minus the given ones, sorts it and raises the filter-changed event, so reading Accounts
 * afterwards returns the accounts that were assigned.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.Filtering.Filters;
using TORLAFEN.API;
namespace TORLAFEN.API.UI
{
    public class InvAccountFilter : Filter<Account>
    {
        public class AccountList : List<string> { }

        private AccountList StoredSpecList;

        public InvAccountFilter()
        {
            StoredSpecList = new AccountList();    
        }
        public override bool Test(Account item)
        {
            return !this.Contains(item.Spec);
        }

        private bool Contains(string str)
        {
            // BinarySearch needs Specs sorted, which the Accounts setter does after filling it.
            return (this.Specs.BinarySearch(str) > -1);
        }
        [XmlSerializable]
        public AccountList Specs
        {
            get
            {
                return this.StoredSpecList;
                
            }
        }

        [XmlIgnore]
        public IEnumerable<Account> Accounts
        {
            get
            {
                return TORLAFEN.Tools.Filter<Account>(APITools.AllAccounts, new Predicate<Account>(this.Test));
            }
            set
            {
                // With all accounts A, B, C and an assigned set of just B, Specs ends as A, C and
                // the getter yields B.
                Specs.Clear();
                foreach (Account acct in APITools.AllAccounts)
                {
                    Specs.Add(acct.Spec);
                }
                foreach (Account acctToRemove in value)
                {
                    Specs.Remove(acctToRemove.Spec);
                }

                Specs.Sort();
                base.RaiseFilterChanged();
      }
        }

    }
}
