/*
 * Class-only attribute that keeps the Type passed to its constructor and exposes it read-only
 * through ConcreteType; nothing in it changes that value afterwards.
 */
using System;

namespace TORLAFEN.UI.AbstractControlsDesignerSupport
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UserControlConcreteClassAttribute : Attribute
    {
        private Type _concreteType;

        public UserControlConcreteClassAttribute(Type concreteType)
        {
            _concreteType = concreteType;
        }

        public Type ConcreteType
        {
            get { return _concreteType; }
        }
    }
}
