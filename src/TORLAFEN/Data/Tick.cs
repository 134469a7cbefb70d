using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ProtoSharp.Core;


namespace TORLAFEN.Data
{	
    /// <summary>
    /// Plain trade or quote tick. Fields with a Tag attribute go over the wire; the rest stay local
    /// to the process that filled them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class Tick {
        #region members

		[Tag(1)]
		public DateTime		Timestamp;			// UTC

        [Tag(2)]
        public float		Price;

        /// <summary>
        /// Double representation of the price for those tick sources that use decimal format prices. This
        /// value is non-serializable to ensure compatibility with older client code.
        /// </summary>
        public double PriceDbl;
		[Tag(3)]
		public ushort		Volume;
		[Tag(4)]
		public byte			Type;	// 0 - trade tick (From Exchange API), 1 - quote tick (From Exchange API), 3 - ECN (From Exchange API)
		[Tag(5)]
		public bool			Deleted;	// indicates bad tick which should not be used anymore;
        
        // not serialized
        public string		Exchange;

        /// <summary>
        /// Aggregation volume. This field is stored in less than 32 bits (24-bits) and we need a mechanism to retrieve the real
        /// trade volume. This 32-bit field corresponse to the Full Aggregate Volume.
        /// </summary>
        [Tag(7)] public uint Volume32;

        public int ExchangeID;

		// level 2 tick
        [Tag(9)] public float       BidPrice;
        [Tag(10)] public float      AskPrice;

        public override string ToString() 
        {
            // Timestamp is held in UTC and shown in local time; a deleted tick gets the " Bad"
            // suffix.
            return string.Format("Tick {0} {1} @ {2}{3}", Timestamp.ToLocalTime().ToString("MM/dd/yy HH:mm:ss"), Volume, Price,
                Deleted ? " Bad" : "");
        }

        public Tick Clone()
        {
            // Shallow copy is enough because every field is a value type or an immutable string.
            return (Tick)MemberwiseClone();
        }
	#endregion

	}

    [EditorBrowsable(EditorBrowsableState.Never)]
	public class Ticks
    {
		#region members

        [Tag(100)]
		public  List<Tick>	Items; 

        /// <summary>
        /// Each Tick is cloned, so editing the copy never touches the source items. With a null
        /// Items the copy keeps a null list.
        /// </summary>
        public Ticks DeepClone()
            // thread-safe
        {
            if (Items == null) return (Ticks)MemberwiseClone();
            var list = new List<Tick>(Items.Count);
            foreach (var tick in Items) list.Add(tick.Clone());
            return new Ticks {Items = list};
        }
		#endregion
	}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class Bar
    {
        #region members
		[Tag(1)]
		public DateTime Timestamp;		// UTC

		[Tag(2)]
		public double Open;

		[Tag(3)]
		public double High;

		[Tag(4)]
		public double Low;

		[Tag(5)]
		public double Close;

		[Tag(6)]
		public double Settle;

        [Tag(7)]
		public uint Volume;

		[Tag(8)]
		public uint Ticks;

        [Tag(9)]
        public DateTime CloseTimestamp;

        /// <summary>
        /// More precise open time granularity.
        /// </summary>
        [Tag(10)]
        public uint OpenTimestampTicks;

        /// <summary>
        /// More precise close time granularity.
        /// </summary>
        [Tag(11)]
        public uint CloseTimestampTicks;

        [Tag(12)]
        public ulong Volume64;          // cumulative volume to replace Volume property

        [Tag(13)]
        public uint UpTicks;

        [Tag(14)]
        public uint DownTicks;

        [Tag(15)]
        public ulong UpVolume;

        [Tag(16)]
        public ulong DownVolume;

        [Tag(17)]
        public uint OpenInterest;

        [Tag(18)]
        public uint? TotalVolume;

        public bool Markdown;
        #endregion
        #region overrides
        public override string ToString()
        {
            return string.Format("Bar T:{0} O:{1} H:{2} L:{3} C:{4} V:{5} UT:{6} UV:{7} DT:{8} DV:{9} CT:{10} S:{11} OI:{12}", Timestamp, Open, High, Low, Close, Volume, UpTicks, UpVolume, DownTicks, DownVolume, CloseTimestamp, Settle, OpenInterest);
        }
        #endregion

        /// <summary>
        /// Shallow copy is enough because every field is a value type.
        /// </summary>
        public Bar Clone()
        {
            return (Bar)MemberwiseClone();
        }
	}

    [EditorBrowsable(EditorBrowsableState.Never)]
	public class Bars
	{
		#region members
        [Tag(100)]
		public  List<Bar>	Items; 

		#endregion

        /// <summary>
        /// Each Bar is cloned, so editing the copy never touches the source items. With a null
        /// Items the copy keeps a null list.
        /// </summary>
        public Bars DeepClone()
            // thread-safe
        {
            if (Items == null) return (Bars)MemberwiseClone();
            var list = new List<Bar>(Items.Count);
            foreach(var bar in Items) list.Add(bar.Clone());
            return new Bars { Items = list };
        }
	}
}
