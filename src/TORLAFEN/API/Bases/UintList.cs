namespace TORLAFEN.API.Bases
{
	/// <summary>A fixed row of sizes (a DOM side's sizes).</summary>
	public class UintList
	{
		readonly uint[] m_items;

		public UintList(uint[] items)
		{
			m_items = items;
		}

		public int Length
		{
			get { return m_items.Length; }
		}

		public uint this[int index]
		{
			get { return m_items[index]; }
		}
	}
}
