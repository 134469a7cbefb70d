namespace TORLAFEN.Chart.Details
{
  using System;
  using System.Xml;

  public class IndexPoint
  {
      #region Members
    private readonly DateTime _Timestamp;
    private int _X;
    #endregion
      #region Properties
    
    /// <summary>
    /// The timestamp of the index point, if nothing is available, the
    /// current time is used.
    /// </summary>
    public DateTime Timestamp
    {
      get
      {
        // MaxValue marks a point with no known time, so the current time is reported instead.
        if (_Timestamp == DateTime.MaxValue)
          return DateTime.Now;
        return _Timestamp;
      }
    }
    /// <summary>
    /// The real encapsulated timestamp, this could be likely be
    /// DateTime.MaxValue
    /// </summary>
    public DateTime RawTimestamp
    {
      get { return _Timestamp; }
    }

    /// <summary>
    /// Creates an index point, which becomes the minimum unit of time for the
    /// contained object.
    /// </summary>
    /// <param name="Timestamp">The timestamp of the point, if not available,
    /// DateTime.MaxValue should be used.</param>
    /// <param name="X">The X index of the point.</param>
    public IndexPoint(DateTime Timestamp, int X)
    {
      this._Timestamp = Timestamp;
      this.X = X;
    }
    public int X
    {
      get { return _X; }
      // Only the assembly may move a point, which keeps X changes inside the chart code.
      internal set { _X = value; }
    }
    #endregion
    /// <summary>
    /// Lets a point be used directly as its X index; a null point throws here.
    /// </summary>
    public static implicit operator int(IndexPoint pnt)
    { return pnt.X; }

    #region Methods
    internal bool Inside(int fromIndex, int toIndex)
    {
      // Both bounds are inclusive.
      return fromIndex <= X && X <= toIndex;
    }
    internal void WriteXml(XmlWriter xtw)
    {
      xtw.WriteStartElement("indx_pnt");
      // The end element is written even when writing an attribute fails, so the element stays
      // balanced.
      try
      {
        xtw.WriteAttributeString("X", X.ToString());
        // The raw timestamp is saved, so a point with no known time keeps MaxValue; the "s" format
        // is sortable and culture-invariant.
        xtw.WriteAttributeString("Timestamp", RawTimestamp.ToString("s"));
      }
      finally
      {
        xtw.WriteEndElement();
      }
    }
    #endregion
  }
}
