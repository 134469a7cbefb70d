using TORLAFEN.API;
using TORLAFEN.DalraTor;
using TORLAFEN.UI;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// The main window's view of the TradeStation link (AutoX): whether the capture of the
    /// strategies' messages runs, and whether the logged user may use it.
    /// </summary>
    internal static class AutoXStub
    {
        public static readonly TrackedProperty<bool> State = new TrackedProperty<bool>();

        static AutoXStub()
        {
            State.Value = CaptureManager.Instance.Activated;
            CaptureManager.Instance.ActivationChanged += (sender, e) => State.Value = CaptureManager.Instance.Activated;
        }

        /// <summary>
        /// The server entitles a user to AutoX by the property "AutoX", as it does DDE.
        /// </summary>
        public static bool Available
        {
            get { return TORLAFENClient.Global.Properties["AutoX"] == "1"; }
        }
    }
}
