/*
 * Field that reads and writes through a pair of callbacks. The callbacks are given directly, or
 * found by reflection from a public instance property or field name. A null item reads as
 * default(TValue), and writes to a null item are ignored. DynamicField builds on the name-based
 * path and replaces the read callback.
 */
using System;
using System.Reflection;

namespace BRIRETO.Filtering.Fields
{
    public class DelegateField<T, TValue> : Field<T, TValue>
    {
        #region Fields

        protected ReadCallback Readcb;
        protected WriteCallback Writecb;

        #endregion

        #region Construction

        /// <summary>
        /// Read-only: any Set on a non-null item throws through NoWriteCallback.
        /// </summary>
        public DelegateField(ReadCallback callback) : this(callback, NoWriteCallback)
        {
        }

        public DelegateField(ReadCallback callback, WriteCallback writecallback)
        {
            Readcb = callback;
            Writecb = writecallback;
        }

        /// <summary>
        /// SetCallbacks is virtual, so an override in a subclass runs here, before the subclass's
        /// own constructor body.
        /// </summary>
        protected DelegateField(string fieldName)
        {
            Name = fieldName;
            SetCallbacks(fieldName);
        }

        #endregion

        #region Interface

        /// <summary>
        /// Only the name constructor sets this; fields built from callbacks keep a null Name.
        /// </summary>
        public override string Name { get; }

        public override TValue Get(T item)
        {
            if (item == null)
                return default(TValue);
            return Readcb(item);
        }

        public override void Set(T item, TValue value)
        {
            if (item != null)
                Writecb(item, value);
        }

        protected virtual void SetCallbacks(string fieldName)
        {
            // Looks for a property first and a public field second. The member type must be
            // assignable to TValue, so an int member serves a TValue of object.
            PropertyInfo pi = typeof(T).GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public);
            if (pi != null && typeof(TValue).IsAssignableFrom(pi.PropertyType))
            {
                Readcb = item => (TValue)pi.GetValue(item, null);
                Writecb = (item, value) =>
                {
                    pi.SetValue(item, value, null);
                };
                return;
            }

            FieldInfo fi = typeof(T).GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);
            if (fi != null && typeof(TValue).IsAssignableFrom(fi.FieldType))
            {
                Readcb = item => (TValue)fi.GetValue(item);
                Writecb = (item, value) => { fi.SetValue(item, value); };
                return;
            }

            // Thrown when neither a matching property nor a matching field exists.
            throw new Exception(string.Format("Field {0}:{1} not found in {2}", fieldName, typeof(TValue), typeof(T)));
        }

        #endregion

        #region Static

        /// <summary>
        /// One shared callback that rejects all writes.
        /// </summary>
        protected static WriteCallback NoWriteCallback = (item, value) => { throw new Exception("writing not supported"); };

        #endregion
    }
}
