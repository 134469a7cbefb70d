using System.Linq;

namespace TORLAFEN.API
{
	/// <summary>The contract's electronic and pit twins, its margins, whether it trades at settlement.</summary>
	public partial class Contract
	{
		/// <summary>The pit side of a contract traded both in the pit and electronically.</summary>
		public bool Pit
		{
			get { return Type == Data.ContractType.Pit; }
		}

		/// <summary>The rules (order types, flags, sides) of the contract's asset class.</summary>
		public UI.AssetClassConditions.IAssetPolicy GetPolicy()
		{
			return UI.AssetClassConditions.GetPolicy(this);
		}

		/// <summary>A trade-at-settlement contract: its product is paired with the one it settles on.</summary>
		public bool IsTAS
		{
			get { return BaseContract.Item.ExtParams != null && BaseContract.Item.ExtParams.Any(p => p.Name == Data.BaseContractExtendedParameter.TASPair); }
		}

		/// <summary>The electronic contract of the same month, this one when the session knows none.</summary>
		public Contract ElectronicContract
		{
			get { return TORLAFENClient.Global.Contracts[Item.EleSymbol] ?? this; }
		}

		/// <summary>The pit contract of the same month, this one when the session knows none.</summary>
		public Contract PitContract
		{
			get { return TORLAFENClient.Global.Contracts[Item.PitSymbol] ?? this; }
		}

		/// <summary>The initial margin of one contract; the server sets it by contract, the same for each account.</summary>
		public double GetInitialMargin(Account account)
		{
			return Item.Initial;
		}

		public double GetMaintenanceMargin(Account account)
		{
			return Item.Maintenance;
		}
	}
}
