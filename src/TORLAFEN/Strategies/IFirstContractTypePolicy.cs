namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Internal to the assembly; accepts or rejects one contract type.
	/// </summary>
	internal interface IFirstContractTypePolicy
	{
		bool IsValid(ContractType contractType);
	}
}
