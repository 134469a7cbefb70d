using System;
using System.Globalization;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// A new order being written (TORLAFENClient.CreateDraft). As text it is
	/// "Account;Side;Quantity;Symbol;Type;Flags;Price;Price2", the order templates' form.
	/// </summary>
	public class NewOrderDraft : OrderDraft
	{
		/// <summary>
		/// A missing account or contract leaves its field empty. Invariant culture keeps ',' and
		/// ';' out of numbers, and "R" lets Parse read back the exact double.
		/// </summary>
		public static explicit operator string(NewOrderDraft draft)
		{
			return string.Join(";", new[]
			{
				draft.Account != null ? draft.Account.Key : "",
				draft.Side.ToString(),
				draft.Quantity.ToString(CultureInfo.InvariantCulture),
				draft.Contract != null ? draft.Contract.Symbol : "",
				draft.Type.ToString(),
				draft.Flags.ToString(),
				draft.Price.ToString("R", CultureInfo.InvariantCulture),
				draft.Price2.ToString("R", CultureInfo.InvariantCulture)
			});
		}

		/// <summary>A draft from its text; parts left out or empty keep the draft's defaults.</summary>
		internal static NewOrderDraft Parse(TORLAFENClient client, string text)
		{
			var draft = new NewOrderDraft();
			// Null text becomes one empty part, so every field keeps its default.
			string[] parts = (text ?? "").Split(';');
			// A part that is missing or empty gives null, and that field is left as it was.
			Func<int, string> part = i => i < parts.Length && parts[i].Length > 0 ? parts[i] : null;
			if (part(0) != null)
				draft.Account = client.Accounts[part(0)];
			if (part(1) != null)
				draft.Side = (Data.OrderSide)Enum.Parse(typeof(Data.OrderSide), part(1), true);
			if (part(2) != null)
				draft.Quantity = int.Parse(part(2), CultureInfo.InvariantCulture);
			if (part(3) != null)
				draft.Contract = client.Contracts[part(3)];
			if (part(4) != null)
				draft.Type = (Data.OrderType)Enum.Parse(typeof(Data.OrderType), part(4), true);
			if (part(5) != null)
				draft.Flags = (Data.OrderFlags)Enum.Parse(typeof(Data.OrderFlags), part(5), true);
			if (part(6) != null)
				draft.Price = double.Parse(part(6), CultureInfo.InvariantCulture);
			if (part(7) != null)
				draft.Price2 = double.Parse(part(7), CultureInfo.InvariantCulture);
			return draft;
		}
	}
}
