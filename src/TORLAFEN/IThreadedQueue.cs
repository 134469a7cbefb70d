/*
 * Internal queue contract that pairs enqueueing with a start, signal-stop, join and stop
 * lifecycle.
 */
namespace TORLAFEN
{
    interface IThreadedQueue<T>
    {
        int Count
        {
            get;
        }

        void Enqueue(T item);
        void Start();
        void SignalStop();
        void Join();
        void Stop();
    }
}
