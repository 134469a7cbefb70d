using System;
using System.Threading;

namespace TORLAFEN
{
    /// <summary>
    /// The monitor of an object, entered by Enter and left by Exit or Dispose (so it fits a using
    /// block).
    /// </summary>
    public class Lock<T> : IDisposable where T : class
    {
        private readonly T _target;
        private bool _entered;

        public Lock(T target)
        {
            _target = target;
        }

        public T Target
        {
            get { return _target; }
        }

        public bool Entered
        {
            get { return _entered; }
        }

        public void Enter()
        {
            if (_entered)
                return;
            Monitor.Enter(_target);
            _entered = true;
        }

        public void Exit()
        {
            if (!_entered)
                return;
            _entered = false;
            Monitor.Exit(_target);
        }

        public void Dispose()
        {
            Exit();
        }
    }
}
