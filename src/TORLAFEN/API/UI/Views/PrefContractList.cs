using TORLAFEN.UI.View;

// ReSharper disable once CheckNamespace
namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// List of PrefContract items with no behavior beyond the base ExtList.
    /// </summary>
    public class PrefContractList : ExtList<PrefContract>
    {

    }
}
