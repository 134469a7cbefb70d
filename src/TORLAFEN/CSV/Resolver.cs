/*
 * Pairs a column name with the function that moves its value. Reader calls ImportResolver's Setter
 * to assign a cell, and Writer calls ExportResolver's Getter to produce one. Name can be set only
 * by subclasses.
 */
#region using


#endregion

namespace TORLAFEN.CSV
{
    public abstract class FieldResolverBase
    {
        public string Name { get; protected set; }

        protected FieldResolverBase()
        {
        }
    }

    public class ImportResolver<T> : FieldResolverBase
    {
        public FieldSetter<T> Setter { get; private set; }

        public ImportResolver(string name, FieldSetter<T> setter)
        {
            Name = name;
            Setter = setter;
        }
    }

    public class ExportResolver<T> : FieldResolverBase
    {
        public FieldGetter<T> Getter { get; private set; }

        public ExportResolver(string name, FieldGetter<T> getter)
        {
            Name = name;
            Getter = getter;
        }
    }
}
