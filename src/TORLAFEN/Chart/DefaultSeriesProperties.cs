/*
 * Stores one template per time-series class and per drawing-object class name in two serializable
 * lists. Save clones the given object into the first entry of the same class or appends it, and
 * Load hands back a fresh clone or null, so callers never hold the stored instances themselves.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;

namespace TORLAFEN.Chart
{
    using UI;
	using DrawingTools;

    public class DefaultSeriesProperties
    {
        [XmlSerializable]
        public TimeSeriesList List = new TimeSeriesList();

        [XmlSerializable]
        public DrawingObjectList Annotations = new DrawingObjectList();

        public int IndexOf(Type SeriesType)
        {
            for (int i = 0; i < List.Count; i++)
            {
                // Compares full type names as strings rather than Type objects; returns -1 when
                // nothing matches, which Save and Load treat as "absent".
                if (List[i].GetType().FullName == SeriesType.FullName) return i;
            }
            return -1;

        }
        public int IndexOf(string Type)
        {
            for (int i = 0; i < Annotations.List.Count; i++)
            {
                // Only the short class name is compared, so annotation classes with equal names in
                // different namespaces map to the same slot.
                if (Annotations.List[i].GetType().Name == Type) return i;
            }
            return -1;
        }

        public void Save(TimeSeriesBase Series)
        {
            int j = IndexOf(Series.GetType());
            // Cloning before storing means later edits to the live series do not alter the saved
            // template.
            if (j > -1) List[j] = Series.Clone();
            else List.Add(Series.Clone());
        }

        public TimeSeriesBase Load(Type Type)
        {
            int j = IndexOf(Type);
            // A type with no saved template yields null, so callers must handle that case.
            if (j == -1) return null;
            return List[j].Clone();

        }

        public void Save(DrawingObject DrawingObject)
        {
            int j = IndexOf(DrawingObject.GetType().Name);
            if (j > -1) Annotations.List[j] = DrawingObject.Clone();
            else Annotations.List.Add(DrawingObject.Clone());
        }
        public DrawingObject Load(string Type)
        {
            int j = IndexOf(Type);
            if (j == -1) return null;
            return Annotations.List[j].Clone();

        }

    }
}
