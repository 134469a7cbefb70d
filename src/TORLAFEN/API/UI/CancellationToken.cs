/*
 * Records cancellation as a flag and, on each Cancel call, runs the single registered callback if
 * there is one.
 */
using BRIRETO.CommLib;


namespace TORLAFEN.API.UI
{
    public class CancellationToken
    {
        Net4Action _onCancelled;
        public bool IsCancelled { get; private set; }
        
        
        public void Cancel()
        {
            IsCancelled = true;
            if (_onCancelled != null)
            {
                _onCancelled();
            }
        }


        /// <summary>
        /// Replaces any earlier action; registering after Cancel has been called does not run it.
        /// </summary>
        public void RegisterCancellationAction(Net4Action onCancelled)
        {
            _onCancelled = onCancelled;
        }
    }
}
