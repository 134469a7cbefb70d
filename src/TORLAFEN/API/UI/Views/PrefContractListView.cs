using TORLAFEN.UI.View;

// ReSharper disable once CheckNamespace
namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// Binds PrefContract items to the list and view types.
    /// </summary>
    public class PrefContractListView : ExtListView<PrefContract, PrefContractList, PrefContractView>
    {
    }
}
