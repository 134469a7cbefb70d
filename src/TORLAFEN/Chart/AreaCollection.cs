using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.Chart
{
    /// <summary>
    /// The areas of a chart profile, top to bottom; the first holds the master series.
    /// </summary>
    public class AreaCollection : IEnumerable<AreaProfile>
    {
        private readonly ChartProfile Profile;
        private readonly List<AreaProfile> List = new List<AreaProfile>();

        public AreaCollection(ChartProfile Profile)
        {
            this.Profile = Profile;
        }

        public int Count
        {
            get { return List.Count; }
        }

        public AreaProfile this[int index]
        {
            get { return List[index]; }
        }

        public AreaProfile MasterArea
        {
            get { return List.Count > 0 ? List[0] : null; }
        }

        /// <summary>
        /// Appends an area as it is: a saved profile's areas are read back through this, each with its
        /// saved height (rescaled one by one as they came, the first areas grew at every restart).
        /// </summary>
        public void Add(AreaProfile AreaProfile)
        {
            AreaProfile.Profile = Profile;
            List.Add(AreaProfile);
        }

        public void Remove(AreaProfile AreaProfile)
        {
            if (List.Remove(AreaProfile))
                Profile.OnAreaRemoved(AreaProfile);
        }

        /// <summary>
        /// A new empty area of the scale, added at the bottom.
        /// </summary>
        public AreaProfile CreateNew(AreaScale Scale)
        {
            AreaProfile area = new AreaProfile();
            area.Scale = Scale;
            // A share as if the areas were one more; the rescale on adding brings the total to 100.
            area.Height = 100.0 / (List.Count + 1);
            Add(area);
            Profile.OnAreaAdded(area);
            return area;
        }

        /// <summary>
        /// The first area of the scale that belongs to the given master area, or null.
        /// </summary>
        public AreaProfile Find(AreaScale Scale, AreaProfile MasterArea = null)
        {
            return List.Find(delegate(AreaProfile a) { return a.Scale == Scale && a.MasterArea == MasterArea; });
        }

        /// <summary>
        /// The first area that matches, or null.
        /// </summary>
        public AreaProfile Find(System.Predicate<AreaProfile> match)
        {
            return List.Find(match);
        }

        public IEnumerator<AreaProfile> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
