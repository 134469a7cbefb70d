using System.Windows.Forms;

namespace TORLAFEN.API.Layers
{
	/// <summary>The settings of an execution layer, which shows its own dialog to change them.</summary>
	public interface IExecutionLayerConfig
	{
		void Configure(IWin32Window owner);
	}
}
