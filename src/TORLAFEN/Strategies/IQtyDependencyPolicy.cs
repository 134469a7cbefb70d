namespace TORLAFEN.Strategies
{
	public interface IQtyDependencyPolicy
	{
		/// <summary>
		/// Weights are compared with the reference weight; ShouldBe gives the allowed
		/// QuantityRange.
		/// </summary>
		bool IsValid(int referenceWeight, int weight);
		QuantityRange ShouldBe(int referenceWeight);
		string GetRule(int index);
	}
}
