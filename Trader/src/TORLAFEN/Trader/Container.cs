using System;
using System.Collections.Generic;
using BRIRETO.CommLib;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// Holds one object for each type T. Registering a type again replaces the object held for it.
    /// </summary>
    public class Container : IContainer
    {
        private readonly Dictionary<Type, object> _objects = new Dictionary<Type, object>();

        public T Get<T>()
        {
            object obj;
            if (!_objects.TryGetValue(typeof(T), out obj))
                throw new InvalidOperationException(string.Format("No {0} is registered.", typeof(T).FullName));
            return (T)obj;
        }

        public void Register<T>(T obj)
        {
            _objects[typeof(T)] = obj;
        }
    }
}
