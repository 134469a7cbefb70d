/*
 * Read-only getters on the remoted Functions object report single values from an account's average
 * positions and their fills, and from a detailed position and its fills. The values come from
 * whatever objects the fields _Account, _AvgPosition, _AvgPositionFill, _DetailedPosition and
 * _DetailedPositionFill currently hold. Every getter first tests Connected, then walks the chain
 * to the value with short-circuit null checks. If any check fails it returns a type default: null,
 * 0, false or new DateTime(). None of these methods assigns those fields, so the fields must
 * already refer to the wanted position or fill before a read. Each call reads the fields afresh,
 * so two calls describe the same object only if nothing reassigns the field in between.
 */
namespace TORLAFEN.API.Remoting {
	using System;
	using System.ComponentModel;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Services;
	using System.Windows.Forms;

	using TORLAFEN.API;
	using TORLAFEN.API.Bases;

	public partial class Functions:MarshalByRefObject {
        #region 自动内容适应
        /// <summary>
        /// Type is returned as its ToString() text. Null comes back when disconnected, when
        /// _AvgPositionFill is null, or when its SourceFill is null.
        /// </summary>
        [Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill. Type")]
		[Description("return _AvgPositionFill.SourceFill.Type;")]
		public string AvgPositionFillSourceFillType() {
			// PositionFill
			if (Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null)
				return _AvgPositionFill.SourceFill.Type.ToString();
			else return null;
		}
		
		/// <summary>
		/// The name ends at Contract, but the result is the contract's Symbol. The &amp;&amp; chain
		/// is evaluated left to right, so each link is null-checked before the next is
		/// dereferenced; dropping an earlier check would let a missing link throw a
		/// NullReferenceException.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill.Contract. Symbol")]
		[Description("return _AvgPositionFill.SourceFill.Contract.Symbol;")]
		public string AvgPositionFillSourceFillContract() {
			// PositionFill
			if (Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null && _AvgPositionFill.SourceFill.Contract != null)
				return _AvgPositionFill.SourceFill.Contract.Symbol;
			else return null;
		}
		
		/// <summary>
		/// Returns the order's ID rather than the order. The fallback 0 covers disconnection, a
		/// missing fill and a fill without an Order, so it cannot be told apart from an order whose
		/// ID is really 0.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill.Order. ID")]
		[Description("return _AvgPositionFill.SourceFill.Order.ID;")]
		public int AvgPositionFillSourceFillOrder() {
			// PositionFill
			if (Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null && _AvgPositionFill.SourceFill.Order != null)
				return _AvgPositionFill.SourceFill.Order.ID;
			else return 0;
		}
		
		/// <summary>
		/// Reads the source fill's own ID, which is separate from the order ID returned by
		/// AvgPositionFillSourceFillOrder. The result is 0 when any link in the chain is missing.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill. ID")]
		[Description("return _AvgPositionFill.SourceFill.ID;")]
		public int AvgPositionFillSourceFillID() {
			// PositionFill
			if (Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null)
				return _AvgPositionFill.SourceFill.ID;
			else return 0;
		}
		
		/// <summary>
		/// SourcePreviousPosition is checked on its own, independent of SourceFill, so this value
		/// is still available when the fill has no source fill.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourcePreviousPosition. Volume")]
		[Description("return _AvgPositionFill.SourcePreviousPosition.Volume;")]
		public int AvgPositionFillSourcePreviousPositionVolume() {
			// PositionFill
			if (Connected && _AvgPositionFill != null && _AvgPositionFill.SourcePreviousPosition != null)
				return _AvgPositionFill.SourcePreviousPosition.Volume;
			else return 0;
		}
		
		/// <summary>
		/// Returns 0 on failure, so a missing previous position reads the same as a stored price of
		/// zero.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourcePreviousPosition. Price")]
		[Description("return _AvgPositionFill.SourcePreviousPosition.Price;")]
		public double AvgPositionFillSourcePreviousPositionPrice() {
			// PositionFill
			if (Connected && _AvgPositionFill != null && _AvgPositionFill.SourcePreviousPosition != null)
				return _AvgPositionFill.SourcePreviousPosition.Price;
			else return 0;
		}
		
		/// <summary>
		/// On failure returns new DateTime(), which equals DateTime.MinValue; comparing against
		/// DateTime.MinValue is how a caller detects that no timestamp was available.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourcePreviousPosition. TimeStamp")]
		[Description("return _AvgPositionFill.SourcePreviousPosition.TimeStamp;")]
		public DateTime AvgPositionFillSourcePreviousPositionTimeStamp() {
			// PositionFill
			if (Connected && _AvgPositionFill != null && _AvgPositionFill.SourcePreviousPosition != null)
				return _AvgPositionFill.SourcePreviousPosition.TimeStamp;
			else return new DateTime();
		}
		
		/// <summary>
		/// Only Connected and the fill itself are checked, because Quantity sits directly on
		/// _AvgPositionFill with no intermediate object to test.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill. Quantity")]
		[Description("return _AvgPositionFill.Quantity;")]
		public int AvgPositionFillQuantity() {
			// PositionFill
			if (Connected && _AvgPositionFill != null)
				return _AvgPositionFill.Quantity;
			else return 0;
		}
		
		/// <summary>
		/// The fill-level Price is read from _AvgPositionFill itself, distinct from the
		/// previous-position price above. It is 0 when disconnected or when no fill is held.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill. Price")]
		[Description("return _AvgPositionFill.Price;")]
		public double AvgPositionFillPrice() {
			// PositionFill
			if (Connected && _AvgPositionFill != null)
				return _AvgPositionFill.Price;
			else return 0;
		}
		
		/// <summary>
		/// Counts the Fills of _AvgPosition, not anything on _AvgPositionFill. A result of 0 means
		/// disconnected, no position, no Fills list, or an empty list, and these cases look the
		/// same.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills. Count")]
		[Description("return _AvgPosition.Fills.Count;")]
		public int AvgPositionFillsCount() {
			// BasicList<PositionFill>
			if (Connected && _AvgPosition != null && _AvgPosition.Fills != null)
				return _AvgPosition.Fills.Count;
			else return 0;
		}
		
		/// <summary>
		/// Example: while Connected is false this returns DateTime.MinValue even if _AvgPosition
		/// holds a real date, because Connected is tested before the field is read.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. Date")]
		[Description("return _AvgPosition.Date;")]
		public DateTime AvgPositionDate() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.Date;
			else return new DateTime();
		}
		
		/// <summary>
		/// Returns the realized commissions stored on the held average position as they stand; no
		/// calculation happens here, and any failed check gives 0.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. RealizedCommissions")]
		[Description("return _AvgPosition.RealizedCommissions;")]
		public double AvgPositionRealizedCommissions() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.RealizedCommissions;
			else return 0;
		}
		
		/// <summary>
		/// Pairs with AvgPositionRealizedCommissions above. Both fall back to 0 under the same
		/// conditions, so a caller summing the two gets 0 when no position is held.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. OpenCommissions")]
		[Description("return _AvgPosition.OpenCommissions;")]
		public double AvgPositionOpenCommissions() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.OpenCommissions;
			else return 0;
		}
		
		/// <summary>
		/// The currency-prefixed sibling of AvgPositionMaintenanceMargin below. Each value is read
		/// straight from the position, and no conversion between them is done here.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. CurrencyMaintenanceMargin")]
		[Description("return _AvgPosition.CurrencyMaintenanceMargin;")]
		public double AvgPositionCurrencyMaintenanceMargin() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.CurrencyMaintenanceMargin;
			else return 0;
		}
		
		/// <summary>
		/// Returns the maintenance margin as stored on _AvgPosition; this method does no
		/// arithmetic, so any scaling belongs to the Position type.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. MaintenanceMargin")]
		[Description("return _AvgPosition.MaintenanceMargin;")]
		public double AvgPositionMaintenanceMargin() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.MaintenanceMargin;
			else return 0;
		}
		
		/// <summary>
		/// The currency counterpart of AvgPositionInitialMargin. It guards on the same two
		/// conditions and returns 0 when either fails.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. CurrencyInitialMargin")]
		[Description("return _AvgPosition.CurrencyInitialMargin;")]
		public double AvgPositionCurrencyInitialMargin() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.CurrencyInitialMargin;
			else return 0;
		}
		
		/// <summary>
		/// Returns the initial margin stored on the held position; 0 when disconnected or when
		/// _AvgPosition is null.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. InitialMargin")]
		[Description("return _AvgPosition.InitialMargin;")]
		public double AvgPositionInitialMargin() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.InitialMargin;
			else return 0;
		}
		
		/// <summary>
		/// Returns DisplayContractSymbol directly, whereas AvgPositionPositionContract goes through
		/// PositionContract.Symbol. The two come from different members and need not match.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. DisplayContractSymbol")]
		[Description("return _AvgPosition.DisplayContractSymbol;")]
		public string AvgPositionDisplayContractSymbol() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.DisplayContractSymbol;
			else return null;
		}
		
		/// <summary>
		/// PositionContract is null-checked before Symbol is read, so a position without a contract
		/// yields null instead of throwing.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.PositionContract. Symbol")]
		[Description("return _AvgPosition.PositionContract.Symbol;")]
		public string AvgPositionPositionContract() {
			// Position
			if (Connected && _AvgPosition != null && _AvgPosition.PositionContract != null)
				return _AvgPosition.PositionContract.Symbol;
			else return null;
		}
		
		/// <summary>
		/// ID is null-checked and its Symbol returned. The method name ends at ID, but the value is
		/// that Symbol string, or null on any failed check.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.ID. Symbol")]
		[Description("return _AvgPosition.ID.Symbol;")]
		public string AvgPositionID() {
			// Position
			if (Connected && _AvgPosition != null && _AvgPosition.ID != null)
				return _AvgPosition.ID.Symbol;
			else return null;
		}
		
		/// <summary>
		/// CutOff falls back to new DateTime(), like the other date getters, so DateTime.MinValue
		/// marks missing data.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. CutOff")]
		[Description("return _AvgPosition.CutOff;")]
		public DateTime AvgPositionCutOff() {
			// Position
			if (Connected && _AvgPosition != null)
				return _AvgPosition.CutOff;
			else return new DateTime();
		}
		
		/// <summary>
		/// Counts entries in the account's AvgPositions keyed list. It reads _Account rather than
		/// _AvgPosition, so it works before any single position is held.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.AvgPositions. Count")]
		[Description("return _Account.AvgPositions.Count;")]
		public int AvgPositionsCount() {
			// KeyedList<Contract, Position>
			if (Connected && _Account != null && _Account.AvgPositions != null)
				return _Account.AvgPositions.Count;
			else return 0;
		}
		
		/// <summary>
		/// A false result means disconnected, no detailed position, or Detailed really false; the
		/// bool alone cannot separate these cases.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. Detailed")]
		[Description("return _DetailedPosition.Detailed;")]
		public bool IsDetailedPositionDetailed() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.Detailed;
			else return false;
		}
		
		/// <summary>
		/// Reads Contract.Symbol of _DetailedPosition, while the average-position getters read
		/// PositionContract, a different member.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Contract. Symbol")]
		[Description("return _DetailedPosition.Contract.Symbol;")]
		public string DetailedPositionContract() {
			// Position
			if (Connected && _DetailedPosition != null && _DetailedPosition.Contract != null)
				return _DetailedPosition.Contract.Symbol;
			else return null;
		}
		
		/// <summary>
		/// Long, Short, Net and Prev are each null-checked separately. If Long is null this returns
		/// 0 while the Short, Net and Prev getters may still return real values.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Long. Volume")]
		[Description("return _DetailedPosition.Long.Volume;")]
		public int DetailedPositionLongVolume() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Long != null)
				return _DetailedPosition.Long.Volume;
			else return 0;
		}
		
		/// <summary>
		/// Example: with Connected true and _DetailedPosition.Long null, this returns 0,
		/// DetailedPositionLongVolume returns 0, and DetailedPositionLongTimeStamp returns
		/// DateTime.MinValue.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Long. Price")]
		[Description("return _DetailedPosition.Long.Price;")]
		public double DetailedPositionLongPrice() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Long != null)
				return _DetailedPosition.Long.Price;
			else return 0;
		}
		
		/// <summary>
		/// Returns new DateTime() when Long is missing, not a time from another balance, so each
		/// side's timestamp reflects only that side.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Long. TimeStamp")]
		[Description("return _DetailedPosition.Long.TimeStamp;")]
		public DateTime DetailedPositionLongTimeStamp() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Long != null)
				return _DetailedPosition.Long.TimeStamp;
			else return new DateTime();
		}
		
		/// <summary>
		/// Short volume is read as stored; this method does not negate it or combine it with Long.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Short. Volume")]
		[Description("return _DetailedPosition.Short.Volume;")]
		public int DetailedPositionShortVolume() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Short != null)
				return _DetailedPosition.Short.Volume;
			else return 0;
		}
		
		/// <summary>
		/// Returns 0 on any failed check, so a missing Short balance reads like a zero price.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Short. Price")]
		[Description("return _DetailedPosition.Short.Price;")]
		public double DetailedPositionShortPrice() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Short != null)
				return _DetailedPosition.Short.Price;
			else return 0;
		}
		
		/// <summary>
		/// Same fallback as the Long timestamp: DateTime.MinValue when disconnected, when no
		/// position is held, or when Short is null.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Short. TimeStamp")]
		[Description("return _DetailedPosition.Short.TimeStamp;")]
		public DateTime DetailedPositionShortTimeStamp() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Short != null)
				return _DetailedPosition.Short.TimeStamp;
			else return new DateTime();
		}
		
		/// <summary>
		/// Net is read from its own balance object rather than computed here from Long and Short.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Net. Volume")]
		[Description("return _DetailedPosition.Net.Volume;")]
		public int DetailedPositionNetVolume() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Net != null)
				return _DetailedPosition.Net.Volume;
			else return 0;
		}
		
		/// <summary>
		/// Returns 0 when Net is null, even if the Long and Short balances exist.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Net. Price")]
		[Description("return _DetailedPosition.Net.Price;")]
		public double DetailedPositionNetPrice() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Net != null)
				return _DetailedPosition.Net.Price;
			else return 0;
		}
		
		/// <summary>
		/// A missing Net balance yields DateTime.MinValue.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Net. TimeStamp")]
		[Description("return _DetailedPosition.Net.TimeStamp;")]
		public DateTime DetailedPositionNetTimeStamp() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Net != null)
				return _DetailedPosition.Net.TimeStamp;
			else return new DateTime();
		}
		
		/// <summary>
		/// Prev is a separate balance object with its own null check; this returns 0 if it is
		/// absent.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Prev. Volume")]
		[Description("return _DetailedPosition.Prev.Volume;")]
		public int DetailedPositionPrevVolume() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Prev != null)
				return _DetailedPosition.Prev.Volume;
			else return 0;
		}
		
		/// <summary>
		/// Returns the Price of the Prev balance, or 0 on any failed check.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Prev. Price")]
		[Description("return _DetailedPosition.Prev.Price;")]
		public double DetailedPositionPrevPrice() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Prev != null)
				return _DetailedPosition.Prev.Price;
			else return 0;
		}
		
		/// <summary>
		/// Falls back to new DateTime() when Prev is null.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Prev. TimeStamp")]
		[Description("return _DetailedPosition.Prev.TimeStamp;")]
		public DateTime DetailedPositionPrevTimeStamp() {
			// PositionBalance
			if (Connected && _DetailedPosition != null && _DetailedPosition.Prev != null)
				return _DetailedPosition.Prev.TimeStamp;
			else return new DateTime();
		}
		
		/// <summary>
		/// Returns CurrencyNetGain as stored, alongside NetGain below; the two are independent
		/// reads with the same 0 fallback.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. CurrencyNetGain")]
		[Description("return _DetailedPosition.CurrencyNetGain;")]
		public double DetailedPositionCurrencyNetGain() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.CurrencyNetGain;
			else return 0;
		}
		
		/// <summary>
		/// Only Connected and _DetailedPosition guard this read, because NetGain sits directly on
		/// the position.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. NetGain")]
		[Description("return _DetailedPosition.NetGain;")]
		public double DetailedPositionNetGain() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.NetGain;
			else return 0;
		}
		
		/// <summary>
		/// The currency variant of DetailedPositionOTE; it returns 0 on failure, which matches a
		/// real zero value.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. CurrencyOTE")]
		[Description("return _DetailedPosition.CurrencyOTE;")]
		public double DetailedPositionCurrencyOTE() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.CurrencyOTE;
			else return 0;
		}
		
		/// <summary>
		/// Returns OTE as stored on the held detailed position, with no calculation here.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. OTE")]
		[Description("return _DetailedPosition.OTE;")]
		public double DetailedPositionOTE() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.OTE;
			else return 0;
		}
		
		/// <summary>
		/// The currency variant of DetailedPositionGain, guarded the same way.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. CurrencyGain")]
		[Description("return _DetailedPosition.CurrencyGain;")]
		public double DetailedPositionCurrencyGain() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.CurrencyGain;
			else return 0;
		}
		
		/// <summary>
		/// Returns Gain directly from _DetailedPosition, or 0 when disconnected or when no position
		/// is held.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. Gain")]
		[Description("return _DetailedPosition.Gain;")]
		public double DetailedPositionGain() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.Gain;
			else return 0;
		}
		
		/// <summary>
		/// The currency variant of DetailedPositionSettlePnL, with the same 0 fallback.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. CurrencySettlePnL")]
		[Description("return _DetailedPosition.CurrencySettlePnL;")]
		public double DetailedPositionCurrencySettlePnL() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.CurrencySettlePnL;
			else return 0;
		}
		
		/// <summary>
		/// Returns SettlePnL as stored; no settlement math happens in this method.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. SettlePnL")]
		[Description("return _DetailedPosition.SettlePnL;")]
		public double DetailedPositionSettlePnL() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.SettlePnL;
			else return 0;
		}
		
		/// <summary>
		/// AbsQuantity is read as stored on _DetailedPositionFill; nothing here derives it from
		/// Quantity.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill. AbsQuantity")]
		[Description("return _DetailedPositionFill.AbsQuantity;")]
		public int DetailedPositionFillAbsQuantity() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null)
				return _DetailedPositionFill.AbsQuantity;
			else return 0;
		}
		
		/// <summary>
		/// This is the source fill's Quantity, which is separate from the position fill's own
		/// Quantity returned by DetailedPositionFillQuantity.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill. Quantity")]
		[Description("return _DetailedPositionFill.SourceFill.Quantity;")]
		public int DetailedPositionFillSourceFillQuantity() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null)
				return _DetailedPositionFill.SourceFill.Quantity;
			else return 0;
		}
		
		/// <summary>
		/// Returns the source fill's price, distinct from DetailedPositionFillPrice; it is 0 when
		/// SourceFill is null.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill. Price")]
		[Description("return _DetailedPositionFill.SourceFill.Price;")]
		public double DetailedPositionFillSourceFillPrice() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null)
				return _DetailedPositionFill.SourceFill.Price;
			else return 0;
		}
		
		/// <summary>
		/// Comments is returned unchanged, so null can mean either missing data or a source fill
		/// that stores no comments.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill. Comments")]
		[Description("return _DetailedPositionFill.SourceFill.Comments;")]
		public string DetailedPositionFillSourceFillComments() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null)
				return _DetailedPositionFill.SourceFill.Comments;
			else return null;
		}
		
		/// <summary>
		/// This member is spelled Timestamp on the source fill, unlike TimeStamp on the balance
		/// objects. It falls back to DateTime.MinValue.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill. Timestamp")]
		[Description("return _DetailedPositionFill.SourceFill.Timestamp;")]
		public DateTime DetailedPositionFillSourceFillTimestamp() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null)
				return _DetailedPositionFill.SourceFill.Timestamp;
			else return new DateTime();
		}
		
		/// <summary>
		/// A false result covers disconnection, a missing fill, a missing SourceFill, and an
		/// inactive source fill alike.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill. Active")]
		[Description("return _DetailedPositionFill.SourceFill.Active;")]
		public bool IsDetailedPositionFillSourceFillActive() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null)
				return _DetailedPositionFill.SourceFill.Active;
			else return false;
		}
		
		/// <summary>
		/// Returns the commission stored on the source fill; 0 on any failed check.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill. Commission")]
		[Description("return _DetailedPositionFill.SourceFill.Commission;")]
		public double DetailedPositionFillSourceFillCommission() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null)
				return _DetailedPositionFill.SourceFill.Commission;
			else return 0;
		}
		
		/// <summary>
		/// Mirrors AvgPositionFillSourceFillType for the detailed fill: the ToString() text of
		/// Type, or null on any failed check.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill. Type")]
		[Description("return _DetailedPositionFill.SourceFill.Type;")]
		public string DetailedPositionFillSourceFillType() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null)
				return _DetailedPositionFill.SourceFill.Type.ToString();
			else return null;
		}
		
		/// <summary>
		/// Four checks guard the read of Contract.Symbol, and any failure returns null instead of
		/// throwing.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill.Contract. Symbol")]
		[Description("return _DetailedPositionFill.SourceFill.Contract.Symbol;")]
		public string DetailedPositionFillSourceFillContract() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null && _DetailedPositionFill.SourceFill.Contract != null)
				return _DetailedPositionFill.SourceFill.Contract.Symbol;
			else return null;
		}
		
		/// <summary>
		/// Returns Order.ID, or 0 when the source fill has no Order, which is indistinguishable
		/// from an order whose ID is 0.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill.Order. ID")]
		[Description("return _DetailedPositionFill.SourceFill.Order.ID;")]
		public int DetailedPositionFillSourceFillOrder() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null && _DetailedPositionFill.SourceFill.Order != null)
				return _DetailedPositionFill.SourceFill.Order.ID;
			else return 0;
		}
		
		/// <summary>
		/// Returns the source fill's own ID, not its order's ID; 0 when any link is missing.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourceFill. ID")]
		[Description("return _DetailedPositionFill.SourceFill.ID;")]
		public int DetailedPositionFillSourceFillID() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourceFill != null)
				return _DetailedPositionFill.SourceFill.ID;
			else return 0;
		}
		
		/// <summary>
		/// SourcePreviousPosition is checked independently of SourceFill, so either may be present
		/// without the other.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourcePreviousPosition. Volume")]
		[Description("return _DetailedPositionFill.SourcePreviousPosition.Volume;")]
		public int DetailedPositionFillSourcePreviousPositionVolume() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourcePreviousPosition != null)
				return _DetailedPositionFill.SourcePreviousPosition.Volume;
			else return 0;
		}
		
		/// <summary>
		/// Returns 0 on failure, matching the average-fill counterpart.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourcePreviousPosition. Price")]
		[Description("return _DetailedPositionFill.SourcePreviousPosition.Price;")]
		public double DetailedPositionFillSourcePreviousPositionPrice() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourcePreviousPosition != null)
				return _DetailedPositionFill.SourcePreviousPosition.Price;
			else return 0;
		}
		
		/// <summary>
		/// Falls back to new DateTime() when the previous position is missing.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill.SourcePreviousPosition. TimeStamp")]
		[Description("return _DetailedPositionFill.SourcePreviousPosition.TimeStamp;")]
		public DateTime DetailedPositionFillSourcePreviousPositionTimeStamp() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null && _DetailedPositionFill.SourcePreviousPosition != null)
				return _DetailedPositionFill.SourcePreviousPosition.TimeStamp;
			else return new DateTime();
		}
		
		/// <summary>
		/// Returns the position fill's own Quantity, read directly from _DetailedPositionFill with
		/// only two guards.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill. Quantity")]
		[Description("return _DetailedPositionFill.Quantity;")]
		public int DetailedPositionFillQuantity() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null)
				return _DetailedPositionFill.Quantity;
			else return 0;
		}
		
		/// <summary>
		/// Returns the position fill's own Price, not the source fill's; 0 when disconnected or
		/// when no fill is held.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills.PositionFill. Price")]
		[Description("return _DetailedPositionFill.Price;")]
		public double DetailedPositionFillPrice() {
			// PositionFill
			if (Connected && _DetailedPositionFill != null)
				return _DetailedPositionFill.Price;
			else return 0;
		}
		
		/// <summary>
		/// Counts the Fills of _DetailedPosition. A result of 0 merges disconnection, a missing
		/// position, a missing list and an empty list.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills. Count")]
		[Description("return _DetailedPosition.Fills.Count;")]
		public int DetailedPositionFillsCount() {
			// BasicList<PositionFill>
			if (Connected && _DetailedPosition != null && _DetailedPosition.Fills != null)
				return _DetailedPosition.Fills.Count;
			else return 0;
		}
		
		/// <summary>
		/// Returns DateTime.MinValue while disconnected, even if _DetailedPosition holds a real
		/// Date.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. Date")]
		[Description("return _DetailedPosition.Date;")]
		public DateTime DetailedPositionDate() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.Date;
			else return new DateTime();
		}
		
		/// <summary>
		/// Returns the realized commissions stored on the detailed position, mirroring
		/// AvgPositionRealizedCommissions for the average position; 0 on any failed check.
		/// </summary>
		[Category("Getters")]
		[DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position. RealizedCommissions")]
		[Description("return _DetailedPosition.RealizedCommissions;")]
		public double DetailedPositionRealizedCommissions() {
			// Position
			if (Connected && _DetailedPosition != null)
				return _DetailedPosition.RealizedCommissions;
			else return 0;
		}
		
	#endregion
	}
}
