/*
 * Lists algorithm items in an ExtCombo: LoadItems fills it from a sequence and formatter, List
 * reads the stored values back lazily, and FindAlgo picks one by name.
 */
namespace TORLAFEN.API.UI.Controls
{
    using TORLAFEN.API.OSM.Info;
    using TORLAFEN.UI.Controls;
    using System.Collections.Generic;

    public class OSMAlgoListControl : ExtCombo<IAlgo>
    {
        public void LoadItems(IEnumerable<IAlgo> list, TORLAFEN.UI.View.Formatter<IAlgo> formatter)
        {
            base.Load(list, formatter);
            base.LoadList();
        }

        /// <summary>
        /// Being an iterator, this reads m_Values only when enumerated, so each pass sees the
        /// current contents.
        /// </summary>
        public virtual IEnumerable<IAlgo> List
        {
            get
            {
                using (var itr = m_Values.GetEnumerator())
                {
                    while (itr.MoveNext())
                    {
                        yield return itr.Current;
                    }
                }
            }
        }

        /// <summary>
        /// The == on strings is an ordinal, case-sensitive comparison, and the first matching item
        /// is returned.
        /// </summary>
        public virtual IAlgo FindAlgo(string algoName)
        {
            return m_Values.Find(algo => algo.AlgoName == algoName);
        }
    }
}
