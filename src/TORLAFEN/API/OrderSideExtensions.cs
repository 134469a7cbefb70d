using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	public static class OrderSideExtensions
	{
		/// <summary>Buy and the sides that buy back a short.</summary>
		public static bool IsBuySide(this Data.OrderSide side)
		{
			return side == Data.OrderSide.Buy || side == Data.OrderSide.Cover || side == Data.OrderSide.BuyToCover;
		}
	}
}
