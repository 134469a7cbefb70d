/*
 * Contract for components that start, stop and report whether they have started.
 */
namespace TORLAFEN
{
    public interface StartStopper
    {
        bool IsStarted
        {
            get;
        }

        void Start();
        void Stop();
    }
}
