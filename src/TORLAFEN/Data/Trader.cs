/*
 * Tagged trader record holding a name, a category ID, its accounts and a list of user properties,
 * with its ID inherited from IDEntity.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Trader : IDEntity
    {
        [Tag(2)]
        public string Name;
        [Tag(3)]
        public int CategoryID;
        [Tag(4)]
        public List<Account> Accounts;
        [Tag(5)]
        public List<UserProperty> Props; 
    }
}
