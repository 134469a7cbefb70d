/*
 * Wraps one order of a batch as its serialized string plus a lazily built draft, a checked flag, a
 * volume-or-factor value and a chain name, and derives a status text and readiness from the
 * draft's invalid parts. Drafts are only created while the global client is fully connected, so
 * the string is kept and the draft is rebuilt on first access through OrderDraft once a connection
 * exists. VolOrFactor pushes its value into iceberg or trailing-stop data on the draft when one is
 * present.
 */
using System;
using System.Xml.Serialization;
using TORLAFEN.API;
using TORLAFEN.Data;
using AllocationBlock = TORLAFEN.API.AllocationBlock;
using TORLAFEN.UI;

namespace TORLAFEN.Trader
{
    public class TurboOrder : IComparable<TurboOrder>
    {
        public const string EmptyChain = "None";

        private double m_volOrFactor;

        [XmlIgnore]
        public int ABGroupID;

        private NewOrderDraft _OrderDraft;
        private string _AsString = string.Empty;
        private bool _Checked = true;
        private string m_chain = "None";
        private bool m_isChainStatusOK = true;

        [XmlSerializable]
        public string AsString
        {
            // Prefers the live draft's string so that edits made to the draft are saved. If that
            // conversion throws, the last assigned string is returned instead.
            get
            {
                if (_OrderDraft != null)
                {
                    try
                    {
                        return (string)_OrderDraft;
                    }
                    catch
                    {
                    }
                }
                return _AsString;
            }
            set
            {
                if (TORLAFENClient.Global.CompleteConnected)
                {
                    _OrderDraft = TORLAFENClient.Global.CreateDraft(value);
                    // A draft created without an account gets the allocation block named before
                    // the first ';' in the string.
                    if (_OrderDraft.Account == null)
                    {
                        _OrderDraft.AllocationBlock = GetAccFromString(value);
                    }
                }
                else
                {
                    _OrderDraft = null;
                }
                _AsString = value;
            }
        }

        private static AllocationBlock GetAccFromString(string orderString)
        {
            // For "B1;..." this yields "B1". A string without ';' makes IndexOf return -1, and
            // Substring then throws.
            string blockName = orderString.Substring(0, orderString.IndexOf(';'));
            return TORLAFEN.API.UI.Hub.Instance.AllocationBlocks.Value[blockName];
        }

        [XmlSerializable]
        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; }
        }

        [XmlSerializable]
        public double VolOrFactor
        {
            get { return m_volOrFactor; }
            set
            {
                m_volOrFactor = value;
                if (_OrderDraft == null)
                {
                    return;
                }
                if (_OrderDraft.Type == OrderType.Iceberg)
                {
                    // The factor is truncated to whole units for iceberg orders, so 12.7 becomes
                    // 12.
                    _OrderDraft.SetIcebergData((int)m_volOrFactor);
                }
                if (_OrderDraft.Type == OrderType.TrailingStopLoss)
                {
                    // Without a contract or current price, the trailing stop is set from a last
                    // price of 0.
                    double lastPrice = 0d;
                    if (_OrderDraft.Contract != null && _OrderDraft.Contract.CurrentPrice != null)
                    {
                        lastPrice = _OrderDraft.Contract.CurrentPrice.LastPrice;
                    }
                    _OrderDraft.SetTSData(lastPrice, m_volOrFactor);
                }
            }
        }

        [XmlSerializable]
        public string Chain
        {
            get { return m_chain; }
            set { m_chain = value; }
        }

        public NewOrderDraft OrderDraft
        {
            get
            {
                // Rebuilds the draft from the stored string the first time it is read after
                // connecting. Any failure is swallowed and null is returned until a later attempt
                // succeeds.
                if (_OrderDraft == null && TORLAFENClient.Global.CompleteConnected)
                {
                    try
                    {
                        _OrderDraft = TORLAFENClient.Global.CreateDraft(_AsString);
                        if (_OrderDraft.Account == null)
                        {
                            _OrderDraft.AllocationBlock = GetAccFromString(_AsString);
                        }
                    }
                    catch
                    {
                    }
                }
                return _OrderDraft;
            }
            set { _OrderDraft = value; }
        }

        [XmlIgnore]
        public bool IsChainStatusOK
        {
            get { return m_isChainStatusOK; }
            set { m_isChainStatusOK = value; }
        }

        public string Status
        {
            get
            {
                if (OrderDraft != null)
                {
                    OrderParts invalidParts = OrderDraft.GetInvalidParts();
                    // Traced: invalid parts plus a failed chain give the parts text, then ", " and
                    // "Chain". A failed chain alone gives "Chain". With neither, the checked flag
                    // chooses between ready and parked.
                    string status = invalidParts == 0 ? string.Empty : invalidParts.ToString();
                    status += status == string.Empty || m_isChainStatusOK ? string.Empty : ", ";
                    status += !m_isChainStatusOK ? "Chain" : string.Empty;
                    if (status == string.Empty)
                    {
                        if (Checked)
                        {
                            return "Ready to send";
                        }
                        return "Order Parked";
                    }
                    return status;
                }
                return string.Empty;
            }
        }

        public bool IsReady
        {
            get
            {
                // Readiness looks only at the draft's invalid parts and ignores the chain status
                // that Status reports.
                if (OrderDraft != null)
                {
                    OrderParts invalidParts = OrderDraft.GetInvalidParts();
                    if (invalidParts == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public int CompareTo(TurboOrder other)
        {
            // Orders items by their serialized strings using culture-sensitive string comparison;
            // a null other throws.
            return AsString.CompareTo(other.AsString);
        }
    }
}
