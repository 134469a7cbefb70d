/*
 * Each attribute decides whether a panel is available from the entitled asset classes, which form
 * a flag set, and in two cases from the loaded accounts. Most attributes test one flag bit, while
 * NonForexPanelAttribute compares the whole set.
 */
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	public class NonForexPanelAttribute : PanelAccessibilityAttribute
	{
		public override bool Accessible
		{
			get
			{
				// This is an equality test, not a bit test: it is false only when Forex is the
				// sole entitled class, so Forex|Futures still gives true.
				return AssetClassConditions.EntitledAssetClasses != AssetClass.Forex;
			}
		}
	}

	

	public class ForexPanelAttribute : PanelAccessibilityAttribute
	{
		public override bool Accessible
		{
			get
			{
				return IsAccessible();
			}
		}

		public static bool IsAccessible()
		{
			return (AssetClassConditions.EntitledAssetClasses & AssetClass.Forex) != 0;
		}
	}
	
	
	public class FuturesPanelAttribute : PanelAccessibilityAttribute
	{
		public override bool Accessible
		{
			get
			{
				return (AssetClassConditions.EntitledAssetClasses & AssetClass.Futures) != 0;
			}
		}
	}

	
	public class GTXPanelAttribute : PanelAccessibilityAttribute
	{
		public override bool Accessible
		{
			get
			{
				return EntitledGTX;
			}
		}

		public static bool EntitledGTX
		{
			get
			{
				// With no client or no accounts loaded, the last value stored in the global config
				// is used instead.
				if (TORLAFENClient.Global == null || TORLAFENClient.Global.Accounts.Count == 0)
					return Global.GlobalConfig.LastEntitledGTX;
				return TORLAFENClient.Global.Accounts.Contains(acc => acc.CH.IsGTX);
			}
		}
	}


	public class ForexFwdPanelAttribute : PanelAccessibilityAttribute
	{
		public override bool Accessible
		{
			get
			{
				return (AssetClassConditions.EntitledAssetClasses & AssetClass.Forex) != 0 && ValidAccounts();
			}
		}

		static bool ValidAccounts()
		{
			// An absent client or an empty account list counts as valid, so the panel then depends
			// on the Forex flag alone.
			return TORLAFENClient.Global == null || TORLAFENClient.Global.Accounts.Count == 0 || FxFwdAccounts();
		}

		public static bool FxFwdAccounts()
		{
			// Returns false at the first Forex account that is not GTX; an empty list returns
			// true.
			foreach (var account in TORLAFENClient.Global.Accounts)
				if (AssetClassConditions.GetAssetClass(new AccountOrBlock(account)) == AssetClass.Forex && !account.CH.IsGTX)
					return false;

			return true;
		}
	}
	
	
	public class EquityPanelAttribute : PanelAccessibilityAttribute
	{
		public override bool Accessible
		{
			get
			{
				return (AssetClassConditions.EntitledAssetClasses & AssetClass.EQ) != 0;
			}
		}
	}
	
	
	/// <summary>
	/// Inherits the non-Forex rule unchanged.
	/// </summary>
	public class DomEnabledPanelAttribute : NonForexPanelAttribute
	{
	}
}
