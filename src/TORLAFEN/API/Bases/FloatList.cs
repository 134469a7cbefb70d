namespace TORLAFEN.API.Bases
{
	/// <summary>A fixed row of prices (a DOM side's levels).</summary>
	public class FloatList
	{
		readonly float[] m_items;

		public FloatList(float[] items)
		{
			m_items = items;
		}

		public int Length
		{
			get { return m_items.Length; }
		}

		public float this[int index]
		{
			get { return m_items[index]; }
		}
	}
}
