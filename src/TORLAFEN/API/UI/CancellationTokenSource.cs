/*
 * Owns one token, created along with the source, and forwards cancellation and its state to that
 * token.
 */
namespace TORLAFEN.API.UI
{
    public class CancellationTokenSource
    {
        public CancellationToken Token { get; } = new CancellationToken();
        public bool IsCancelled
        {
            get { return Token.IsCancelled; }
        }


        public void Cancel()
        {
            Token.Cancel();
        }
    }
}
