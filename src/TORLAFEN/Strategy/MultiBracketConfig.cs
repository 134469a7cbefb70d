using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using TORLAFEN.API.UI;
using TORLAFEN.UI;

namespace TORLAFEN.Strategy
{
    /// <summary>
    /// The three brackets of a multi-bracket strategy: each takes its share of the entry quantity
    /// and sends a target, a stop, or both (linked as OCO when asked).
    /// </summary>
    [XmlSerializable]
    public class MultiBracketConfig
    {
        public const int BracketCount = 3;

        private BracketConfig[] _brackets = new BracketConfig[BracketCount];

        public MultiBracketConfig()
        {
            for (int i = 0; i < BracketCount; i++)
                _brackets[i] = new BracketConfig { Quantity = i == 0 ? 1 : 0 };
        }

        [XmlIgnore]
        [Browsable(false)]
        public BracketConfig this[int index]
        {
            get { return _brackets[index]; }
        }

        [Category("Bracket 1")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BracketConfig Bracket1 { get { return _brackets[0]; } set { _brackets[0] = value ?? new BracketConfig(); } }

        [Category("Bracket 2")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BracketConfig Bracket2 { get { return _brackets[1]; } set { _brackets[1] = value ?? new BracketConfig(); } }

        [Category("Bracket 3")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BracketConfig Bracket3 { get { return _brackets[2]; } set { _brackets[2] = value ?? new BracketConfig(); } }

        [Category("General")]
        [DisplayName("Stop on client disconnection")]
        public bool StopOnClientDisconnection { get; set; }

        /// <summary>
        /// The quantity of one strategy unit: the quantities of the enabled brackets added up.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int TotalBase
        {
            get
            {
                int total = 0;
                foreach (var bracket in _brackets)
                    if (bracket.Enabled)
                        total += bracket.Quantity;
                return total;
            }
        }
    }

    /// <summary>
    /// One bracket: its quantity, its target (limit) leg and its stop leg.
    /// </summary>
    public class BracketConfig
    {
        private LimitBracketOrderConfig _limit;
        private StopBracketOrderConfig _stop;

        public BracketConfig()
        {
            Limit = new LimitBracketOrderConfig();
            Stop = new StopBracketOrderConfig();
        }

        public int Quantity { get; set; }

        /// <summary>
        /// Target and stop go out linked, one cancelling the other.
        /// </summary>
        public bool OCO { get; set; } = true;

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DisplayName("Target")]
        public LimitBracketOrderConfig Limit
        {
            get { return _limit; }
            set
            {
                _limit = value ?? new LimitBracketOrderConfig();
                _limit.SetOwner(this);
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public StopBracketOrderConfig Stop
        {
            get { return _stop; }
            set
            {
                _stop = value ?? new StopBracketOrderConfig();
                _stop.SetOwner(this);
            }
        }

        /// <summary>
        /// A bracket counts when it has a quantity and at least one leg.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool Enabled
        {
            get { return Quantity > 0 && (Limit.Enabled || Stop.Enabled); }
        }

        /// <summary>
        /// OCO applies only when both legs are sent.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsOCO
        {
            get { return OCO && Limit.Enabled && Stop.Enabled; }
        }

        public override string ToString()
        {
            return Enabled ? string.Format("{0}", Quantity) : Resources.Localize("Disabled");
        }
    }

    public class LimitBracketOrderConfig : BracketOrderConfig
    {
        public LimitType Type { get; set; } = LimitType.LMT;

        /// <summary>
        /// Distance from the entry fill in ticks.
        /// </summary>
        [XmlIgnore]
        [DisplayName("Ticks")]
        [TypeConverter(typeof(FactorConverter))]
        [Editor(typeof(FactorEditor), typeof(UITypeEditor))]
        public override int Factor
        {
            get { return _Factor; }
            set { _Factor = value; }
        }

        [Browsable(false)]
        [XmlElement("Factor")]
        public int SerializedFactor
        {
            get { return _Factor; }
            set { _Factor = value; }
        }

        public override string ToString()
        {
            return Enabled ? string.Format("{0} {1}", Type, Factor) : Resources.Localize("Disabled");
        }
    }

    public class StopBracketOrderConfig : BracketOrderConfig
    {
        public StopType Type { get; set; } = StopType.STP;

        [XmlIgnore]
        [DisplayName("Ticks")]
        [TypeConverter(typeof(FactorConverter))]
        [Editor(typeof(FactorEditor), typeof(UITypeEditor))]
        public override int Factor
        {
            get { return _Factor; }
            set { _Factor = value; }
        }

        [Browsable(false)]
        [XmlElement("Factor")]
        public int SerializedFactor
        {
            get { return _Factor; }
            set { _Factor = value; }
        }

        /// <summary>
        /// When a trailing stop moves: every tick, every factor, or once.
        /// </summary>
        [DisplayName("Trailing mode")]
        public TrailingStopMode TrailingMode { get; set; }

        /// <summary>
        /// Ticks the price must move in favour before the stop starts to trail.
        /// </summary>
        [DisplayName("Trailing trigger")]
        [TypeConverter(typeof(FactorConverter))]
        public int TrailingTrigger { get; set; }

        /// <summary>
        /// Ticks the stop moves at each trailing step.
        /// </summary>
        [DisplayName("Trailing step")]
        [TypeConverter(typeof(FactorConverter))]
        public int TrailingStop { get; set; } = 1;

        public override string ToString()
        {
            return Enabled ? string.Format("{0} {1}", Type, Factor) : Resources.Localize("Disabled");
        }
    }
}
