/*
 * Field looked up by member name whose read callback is emitted as IL. The base constructor calls
 * the overridden SetCallbacks, which asserts ReflectionPermission while the method is built. The
 * base reflection setup runs first, which sets the write callback or throws. The read callback is
 * then replaced by a dynamic method that calls the property getter or loads the field, boxing
 * value types when TValue is a reference type.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Security;
using System.Security.Permissions;

namespace BRIRETO.Filtering.Fields
{
    public sealed class DynamicField<T, TValue> : DelegateField<T, TValue>
    {
        #region Construction

        public DynamicField(string fieldName) : base(fieldName)
        {
        }


        #endregion

        #region Methods

        private void _SetCallbacks(string fieldName)
        {
            // Fails early when the member is missing, and leaves the reflection-based write
            // callback in place.
            base.SetCallbacks(fieldName);
            var type = typeof(DynamicField<T, TValue>);
            var readmethod = new DynamicMethod(
                "ReadCB",
                System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.Static,
                System.Reflection.CallingConventions.Standard,
                typeof(TValue), new[] { typeof(T) }, type, true);

            var read_il = readmethod.GetILGenerator();

            // Loads the item argument so that the getter call or field load has its instance.
            read_il.Emit(OpCodes.Ldarg_0);

            bool found = false;
            // ReSharper disable PossibleNullReferenceException
            PropertyInfo pi = typeof(T).GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public);
            if (pi != null && typeof(TValue).IsAssignableFrom(pi.PropertyType))
            {
                // ReSharper restore PossibleNullReferenceException
                read_il.Emit(pi.GetGetMethod().IsVirtual ? OpCodes.Callvirt : OpCodes.Call, pi.GetGetMethod());
                // A value-typed member read as a reference TValue, such as int into object, has to
                // be boxed before returning.
                if (pi.PropertyType.IsValueType && !typeof(TValue).IsValueType)
                    read_il.Emit(OpCodes.Box, pi.PropertyType);
                found = true;
            }

            if (!found)
            {
                // ReSharper disable PossibleNullReferenceException
                FieldInfo fi = typeof(T).GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);
                if (fi != null && typeof(TValue).IsAssignableFrom(fi.FieldType))
                {
                    // ReSharper restore PossibleNullReferenceException
                    read_il.Emit(OpCodes.Ldfld, fi);
                    if (fi.FieldType.IsValueType && !typeof(TValue).IsValueType)
                        read_il.Emit(OpCodes.Box, fi.FieldType);
                    found = true;
                }
            }

            // Only the read callback is replaced; writes still go through reflection.
            if (found)
            {
                read_il.Emit(OpCodes.Ret);

                // ReSharper disable PossibleNullReferenceException
                Readcb = readmethod.CreateDelegate(typeof(ReadCallback)) as ReadCallback;
                // ReSharper restore PossibleNullReferenceException
                return;
            }

            throw new Exception(string.Format("Field {0}:{1} not found in {2}", fieldName, typeof(TValue), typeof(T)));
        }

        protected override void SetCallbacks(string fieldName)
        {
            // The finally block reverts the assert even when _SetCallbacks throws.
            new ReflectionPermission(PermissionState.Unrestricted).Assert();
            try
            {
                _SetCallbacks(fieldName);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        #endregion
    }
}
