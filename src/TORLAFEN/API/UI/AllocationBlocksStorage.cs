/*
 * Converts allocation block definitions between the connected client's live AllocationBlockList
 * objects and serializable AllocBlock records, so they can be written to and read from XML or CSV
 * files. Export picks the client's current blocks by name, flattens them with Store and writes
 * XML, or CSV with one row per block item, depending on the file extension. Import reads a file
 * the same way and renames blocks whose names clash with existing or earlier imported ones. It
 * then rebuilds live blocks with Load, filters them through GetClearedList and submits them
 * together with the existing blocks. Both directions resolve accounts through
 * TORLAFENClient.Global.Accounts, so their results depend on the client's current account set, and
 * outcomes are reported through message dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.UI;
using System.Linq;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
    public class AllocationBlocksStorage
    {
		/// <summary>
		/// Serializable record of one account's share in a block, stored as the account ID plus its
		/// lot count.
		/// </summary>
		[XmlSerializable]
        public class AllocBlockItem
        {
            /// <summary>
            /// Key into TORLAFENClient.Global.Accounts; Load skips items whose ID is not found
            /// there, and SerializeToCsv throws for them.
            /// </summary>
            public int AccountID = 0;
            public int Lots = 0;
        }

		/// <summary>
		/// Serializable form of one allocation block; Load iterates Items directly, and
		/// DeserializeFromCsv creates the list on a block's first row.
		/// </summary>
		[XmlSerializable]
        public class AllocBlock
        {
            public List<AllocBlockItem> Items;
            public string Name;
            /// <summary>
            /// In CSV this is written as its enum text and read back with
            /// Enum&lt;AllocationRule&gt;.Parse.
            /// </summary>
            public AllocationRule Rule;
        }

		[XmlSerializable]
        public List<AllocBlock> Items = new List<AllocBlock>();

        /// <summary>
        /// Builds live blocks from records in two passes per block: first it checks whether any
        /// item's account ID resolves, then it adds the block and only the items that resolve. For
        /// example, a block with items for a known account 5 and an unknown account 9 becomes a
        /// one-item block, and a block whose accounts are all unknown is left out entirely.
        /// </summary>
        public static AllocationBlockList Load(List<AllocBlock> items)
        {
            AllocationBlockList abl = new AllocationBlockList();
            foreach (AllocBlock block in items)
            {
                // The first pass keeps abl.Add from creating a block that would end up with no
                // items.
                bool add = false;
                foreach (AllocBlockItem item in block.Items)
                    if (TORLAFENClient.Global.Accounts[item.AccountID] != null)
                    {
                        add = true;
                        break;
                    }
                if (add)
                {
                    var ab = abl.Add(block.Name, block.Rule);
                    foreach (AllocBlockItem item in block.Items)
                        if (TORLAFENClient.Global.Accounts[item.AccountID] != null)
                            ab.Add(TORLAFENClient.Global.Accounts[item.AccountID], item.Lots);
                }
            }
            return abl;
        }

        /// <summary>
        /// Inverse of Load: copies each block's name, rule and items (account ID and lots) into
        /// records, keeping their order, without checking whether the accounts exist.
        /// </summary>
        private static List<AllocBlock> Store(IEnumerable<AllocationBlock> list)
        {
            List<AllocBlock> ret = new List<AllocBlock>();
            foreach (AllocationBlock block in list)
            {
                AllocBlock b = new AllocBlock() {Name = block.Name, Rule = block.Rule, Items = new List<AllocBlockItem>()};
                foreach (AllocationBlockItem item in block.Items)
                {
                    AllocBlockItem i = new AllocBlockItem() {AccountID = item.ID, Lots = item.Lots};
                    b.Items.Add(i);
                }
				ret.Add(b);
            }
            return ret;
        }

        /// <summary>
        /// Returns the first block whose name matches ignoring case, or null; ImportFromFile uses
        /// it to detect clashes within the batch being imported.
        /// </summary>
        private static AllocBlock FindAB(IEnumerable<AllocBlock> items, string name)
        {
            foreach (AllocBlock block in items)
                if (string.Equals(block.Name, name, StringComparison.OrdinalIgnoreCase))
                    return block;
            
            return null;
        }

        /// <summary>
        /// Picks the CSV parser only when the extension is exactly ".csv" (an ordinal,
        /// case-sensitive comparison), so any other extension is parsed as XML. Parse errors
        /// propagate to Import, which reports them.
        /// </summary>
        private static AllocationBlockList ImportFromFile(string filename, List<string> existingNames)
        {
            var items = new List<AllocBlock>();                        
            var ser = new XmlSerializer(typeof(List<AllocBlock>));
            using (TextReader tr = new StreamReader(filename))
            {
                var src = Path.GetExtension(filename) == ".csv" ? DeserializeFromCsv(filename) : (List<AllocBlock>)ser.Deserialize(tr);
                if (src != null)
                {
                    foreach (var allocBlock in src)
                    {
                        // Clashing names get " 1", " 2", … appended to the name read from the file
                        // until they are free. For example, importing "Core" when "core" already
                        // exists and an earlier row became "Core 1" tries "Core 1" (taken) and
                        // then settles on "Core 2".
                        var i = 0;
                        var initialName = allocBlock.Name;
                        // Names are compared ignoring case, both against blocks already accepted
                        // from this file and against the client's existing block names.
                        while (FindAB(items, allocBlock.Name) != null || existingNames.Exists(s => string.Equals(allocBlock.Name, s, StringComparison.OrdinalIgnoreCase)))
                        {
                            allocBlock.Name = string.Format("{0} {1}", initialName, ++i);
                        }
                        items.Add(allocBlock);
                    }
                }
                
                // GetClearedList returns null when the client is not fully connected; Import
                // checks the connection before it calls this method.
                return GetClearedList(Load(items));
            }
        }

        /// <summary>
        /// Runs only while the client is fully connected. The reported count covers just the
        /// imported blocks that survived Load and GetClearedList, and any exception raised while
        /// reading or parsing is shown as an import failure instead of being thrown.
        /// </summary>
        public static void Import(string filename)
        {
            if (TORLAFENClient.Global.CompleteConnected)
            {
                try
                {
                    var existingNames = new List<string>();
                    foreach (var allocationBlock in TORLAFENClient.Global.AllocationBlocks)
                    {
                        existingNames.Add(allocationBlock.Name);
                    }

                    var list = ImportFromFile(filename, existingNames);
                    var importCount = list.Count;

                    // The existing blocks are appended after the imported ones, so
                    // SubmitAllocationBlocks receives both.
                    foreach (var o in TORLAFENClient.Global.AllocationBlocks)
                        list.Add(o);
                    TORLAFENClient.Global.SubmitAllocationBlocks(list);
                    MessageDialog.AlertLocalized(OwnerStyle.Owner, "Operation successful. Definitions imported: {0}", importCount);
                }
                catch (Exception e)
                {
                    MessageDialog.AlertLocalized(OwnerStyle.Owner, "Import failed: {0}", e.Message);
                }
            }
            else MessageDialog.AlertLocalized(OwnerStyle.Owner, "Import failed: not connected to TORLAFEN");
        }

        /// <summary>
        /// Writes the flattened blocks using the same exact ".csv" extension test as import.
        /// Access-denied errors get their own message; any other error, including an unknown
        /// account raised by SerializeToCsv, gets a generic message.
        /// </summary>
        private static void ExportToFile(string filename, IEnumerable<AllocationBlock> src)
        {
            try
            {
                var items = Store(src);

                using (TextWriter tr = new StreamWriter(filename))
                {
                    if (Path.GetExtension(filename) == ".csv")
                    {
                        SerializeToCsv(tr, items);
                    }
                    else
                    {
                        var ser = new XmlSerializer(typeof(List<AllocBlock>));
                        ser.Serialize(tr, items);
                    }

                    MessageDialog.AlertLocalized(OwnerStyle.Owner, "Operation successful. Definitions exported: {0}", items.Count);
                }
            }
            catch (UnauthorizedAccessException)
            {
                MessageDialog.AlertLocalized(OwnerStyle.Owner, "Access denied, try another location");
            }
            catch (Exception e)
            {
                MessageDialog.AlertLocalized(OwnerStyle.Owner, "Error occured, export cannot be performed: {0}", e.Message);
            }
        }

        /// <summary>
        /// Writes one line per block item: name, rule, account Spec and lots. A block with no items
        /// writes no rows and so does not appear in the file, and an account ID that cannot be
        /// resolved throws and stops the export.
        /// </summary>
        private static void SerializeToCsv(TextWriter writer, IEnumerable<AllocBlock> blocks)
        {
            foreach (var block in blocks)
            {
                foreach (var item in block.Items)
                {
                    var account = TORLAFENClient.Global.Accounts[item.AccountID];
                    if (account == null)
                        throw new Exception("unknown account id");
                    writer.WriteLine("{0},{1},{2},{3}", block.Name, block.Rule, account.Spec, item.Lots);
                }
            }
        }

        /// <summary>
        /// Groups rows into blocks by the exact text of the first column, using a case-sensitive
        /// dictionary key. Each block takes its rule from its first row; the rule on later rows is
        /// ignored. For example, rows "A,R,X,2" and "A,R,Y,3" become one block A with items for X
        /// (2 lots) and Y (3 lots).
        /// </summary>
        private static IEnumerable<AllocBlock> DeserializeFromCsv(string filename)
        {
            var items = new Dictionary<string, AllocBlock>();

            foreach (var s in File.ReadAllLines(filename))
            {
                AllocBlock block;
                var columns = s.Split(new[] { ',' });
                // Each row must split into exactly four non-empty columns, otherwise the whole
                // import fails.
                if (columns.Length != 4) 
                    throw new Exception("Should be 4 items in a row (ABName,Rule,AccountId,Lots)");
                if (!Array.TrueForAll(columns, item => !string.IsNullOrEmpty(item))) 
                    throw new Exception("Empty value detected");

                if (!items.TryGetValue(columns[0], out block))
                {
                    items[columns[0]] = block = new AllocBlock() {Name = columns[0], Rule = Enum<AllocationRule>.Parse(columns[1])};
                }

                // Needed because a block created above has no Items list yet.
                if (block.Items == null) block.Items = new List<AllocBlockItem>();
                // The account is looked up by the third column's text; rows whose account is not
                // found are skipped silently, so a block can end up empty, and Load then drops it.
                var account = TORLAFENClient.Global.Accounts[columns[2]];
                if (account != null)
                {
                    block.Items.Add(new AllocBlockItem
                        {
                            AccountID = account.ID, 
                            Lots = int.Parse(columns[3])
                        });
                }
            }

            return items.Values;
        }

        /// <summary>
        /// Collects current blocks whose name equals one of the given names exactly, in the order
        /// of names; a repeated name adds the block again. When nothing matches, no file is written
        /// and no message is shown.
        /// </summary>
        public static void Export(string filename, string[] names)
        {
            List<AllocationBlock> list = new List<AllocationBlock>(names.Length);
            foreach (string name in names)
                foreach (var ab in TORLAFENClient.Global.AllocationBlocks)
                    if (ab.Name == name)
                        list.Add(ab);
            if (list.Count > 0)
                ExportToFile(filename, list);
        }

        /// <summary>
        /// Returns null unless Global exists and the client is fully connected. Otherwise it
        /// removes items with no Account from each block, drops blocks left empty, and drops blocks
        /// whose first remaining item's account CH matches the CH of no account in WashAccounts.
        /// Items are removed from the block objects themselves, so rawList's blocks are changed
        /// too.
        /// </summary>
        internal static AllocationBlockList GetClearedList(AllocationBlockList rawList)
        {
            if (TORLAFENClient.Global != null && TORLAFENClient.Global.CompleteConnected)
            {
                var list = new List<AllocationBlock>(rawList);
                // Walks backwards so RemoveAt does not shift entries that have not been visited
                // yet; the item loop below does the same.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    var ab = list[i];
                    for (int j = ab.Items.Count - 1; j >= 0; j--)
                        if (ab.Items.Values[j].Account == null)
                            ab.Items.Remove(ab.Items[j]);
                    if (ab.Items.Count == 0)
                    {
                        list.RemoveAt(i);
                        continue;
                    }
                    // Only the first remaining item's account is used for the CH check.
                    Account chacc = null;
                    foreach (Account acc in TORLAFENClient.Global.WashAccounts)
                        if (acc.CH == ab.Items.First.Account.CH)
                        {
                            chacc = acc;
                            break;
                        }
                    if (chacc == null)
                        list.RemoveAt(i);
                }

                var res = new AllocationBlockList();
                foreach (var item in list)
                {
                    res.Add(item);
                }

                return res;
            }
            return null;
        }
    }
}
