/*
 * Per-type reflection cache that replaces slow reflection with delegates built from emitted IL.
 * The static members of FieldCache<T> initialise once for each closed T. Creator builds instances
 * through the parameterless constructor. Fields maps each public instance field name,
 * case-insensitively, to a Field<T>. Each Field<T> holds an emitted getter that boxes value types,
 * an emitted setter that unboxes or casts its object argument, and a default-value predicate
 * chosen by field type.
 */
namespace TORLAFEN
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;

    public static class FieldCache<T>
    {
        public static CreatorDelegate<T> Creator = MakeCreator();
        public static FieldList<T> Fields = GetFields();

        private static FieldList<T> GetFields()
        {
            var fields = new FieldList<T>();
            var flags = BindingFlags.Public | BindingFlags.Instance;
            foreach (var fi in typeof(T).GetFields(flags))
            {
                var name = fi.Name;
                // Because the map ignores case, Dictionary.Add throws ArgumentException if two
                // public fields differ only in case.
                fields.Add(name, new Field<T>(fi));
            }
            return fields;
        }

        public static CreatorDelegate<T> MakeCreator()
        {
            var type = typeof(T);
            // GetConstructor with EmptyTypes finds only a public parameterless constructor. When
            // there is none, as with typical structs, Activator.CreateInstance<T> is used instead.
            var emptyCtor = type.GetConstructor(Type.EmptyTypes);
            if (emptyCtor == null)
            {
                return Activator.CreateInstance<T>;
            }
            // The dynamic method is tied to T with JIT visibility checks skipped. It returns T and
            // takes no parameters.
            var mi = new DynamicMethod(string.Format("DynamicCreate{0}", type.Name), type, null, type, true);
            var ilg = mi.GetILGenerator();
            ilg.Emit(OpCodes.Newobj, emptyCtor);
            ilg.Emit(OpCodes.Ret);
            return mi.CreateDelegate(typeof(CreatorDelegate<T>)) as CreatorDelegate<T>;
        }

        public static SetterDelegate<T> MakeSetter(FieldInfo fi)
        {
            var type = typeof(T);
            // The emitted method has the signature (T target, object value) and returns void.
            var mi = new DynamicMethod(string.Format("DynamicSet{0}", fi.Name), null, new[] { type, typeof(object) }, type, true);
            var ilg = mi.GetILGenerator();
            ilg.Emit(OpCodes.Ldarg_0);
            ilg.Emit(OpCodes.Ldarg_1);
            // Unbox.any throws InvalidCastException when the boxed type differs, for example a
            // boxed long stored into an int field. It also fails on null. Castclass lets null
            // through for reference-type fields.
            ilg.Emit(fi.FieldType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, fi.FieldType);
            ilg.Emit(OpCodes.Stfld, fi);
            ilg.Emit(OpCodes.Ret);
            return mi.CreateDelegate(typeof(SetterDelegate<T>)) as SetterDelegate<T>;
        }

        public static GetterDelegate<T> MakeGetter(FieldInfo fi)
        {
            var type = typeof(T);
            var mi = new DynamicMethod(string.Format("DynamicGet{0}", fi.Name), typeof(object), new[] { type }, type, true);
            var ilg = mi.GetILGenerator();
            ilg.Emit(OpCodes.Ldarg_0); // our single parameter, (T)
            ilg.Emit(OpCodes.Ldfld, fi); // pops top element off the stack, gets the field, pushes the result
            if (fi.FieldType.IsValueType)
            {
                // if a value-type, we need to box it
                ilg.Emit(OpCodes.Box, fi.FieldType);
            }
            ilg.Emit(OpCodes.Ret); // return whatever is on the top of the stack (which will be our boxed value-type)

            return mi.CreateDelegate(typeof(GetterDelegate<T>)) as GetterDelegate<T>;
        }
    }

    /// <summary>
    /// Field lookup ignores case, so "price" and "Price" find the same entry.
    /// </summary>
    public class FieldList<T> : Dictionary<string, Field<T>>
    {
        public FieldList()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }

    public class Field<T>
    {
        public readonly Type FieldType;
        public readonly FieldInfo Info;
        public readonly string Name;
        public readonly Predicate<object> IsDefault;

        private readonly SetterDelegate<T> _setter;
        private readonly GetterDelegate<T> _getter;

        public Field(FieldInfo info)
        {
            Info = info;
            FieldType = Info.FieldType;
            Name = Info.Name;

            _setter = FieldCache<T>.MakeSetter(info);
            _getter = FieldCache<T>.MakeGetter(info);
            // The predicate is chosen once here, so GetValue results can be checked without
            // inspecting the type again.
            IsDefault = GetIsDefault(FieldType);
        }

        public void SetValue(T obj, object value)
        {
            _setter(obj, value);
        }

        public object GetValue(T obj)
        {
            return _getter(obj);
        }

        /// <summary>
        /// Chooses a predicate that tells whether a boxed value is the type's default. The casts
        /// unbox, so the value must be boxed as exactly that type. Example: for an int field, a
        /// boxed 0 gives true and a boxed 5 gives false.
        /// </summary>
        public static Predicate<object> GetIsDefault(Type type)
        {
            // IsClass covers strings and arrays, so they count as default only when null.
            // Nullable<T> is a struct and falls through to the final case.
            if (type.IsClass)
            {
                return val => val == null;
            }
            if (type == typeof(int))
            {
                return val => (int)val == 0;
            }
            if (type == typeof(double))
            {
                return val => (double)val == 0;
            }
            if (type == typeof(float))
            {
                return val => (float)val == 0;
            }
            if (type == typeof(bool))
            {
                return val => (bool)val == false;
            }
            if (type.IsEnum)
            {
                return val => (int)val == 0;
            }
            if (type == typeof(DateTime))
            {
                return val => (DateTime)val == DateTime.MinValue;
            }
            // Every other value type, such as long or decimal, is never reported as default.
            return val => false;
        }
    }
}
