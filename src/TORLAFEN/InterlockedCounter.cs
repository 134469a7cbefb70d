using System.Threading;

namespace TORLAFEN
{
    /// <summary>
    /// A counter that threads change without a lock; Zero tells whether it is back at nought.
    /// </summary>
    public class InterlockedCounter
    {
        private int _value;

        public bool Zero
        {
            get { return Volatile.Read(ref _value) == 0; }
        }

        public int Increment()
        {
            return Interlocked.Increment(ref _value);
        }

        public int Decrement()
        {
            return Interlocked.Decrement(ref _value);
        }
    }

    /// <summary>
    /// A flag that threads set and reset without a lock; reads as a bool.
    /// </summary>
    public class InterlockedFlag
    {
        private int _value;

        public InterlockedFlag(bool value)
        {
            _value = value ? 1 : 0;
        }

        public void Set()
        {
            Interlocked.Exchange(ref _value, 1);
        }

        public void Reset()
        {
            Interlocked.Exchange(ref _value, 0);
        }

        public static implicit operator bool(InterlockedFlag flag)
        {
            return Volatile.Read(ref flag._value) != 0;
        }
    }
}
