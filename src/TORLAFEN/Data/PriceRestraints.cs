/*
 * Composite price restraint that keys restraints by their Key in a TContainer and accepts a price
 * request only if every restraint it holds accepts it. The constructor registers the start/end and
 * start-in-future checks. Records from elsewhere become TypedPriceRestraint objects that replace
 * any entry with the same key. GetRecords turns the held restraints back into records and skips
 * those whose ToRecord gives null.
 */
using System.Collections.Generic;
using System.Linq;

namespace TORLAFEN.Data
{
	public class PriceRestraints<TContainer> : PriceRestraint where TContainer : IBaseDictionary<string, IPriceRestraint>, new()
	{
		readonly private TContainer _restraints = new TContainer();

		protected PriceRestraints()
		{
			Register(new StartEndRestraint());
			Register(new StartInFutureRestraint());
		}

		public override string Key { get { throw new System.NotImplementedException(); } }

        public override bool Validate(Protocol.PriceRequest item)
        {
            // Only Load requests are checked; a request with any other subscribe type passes
            // without consulting any restraint.
            if (item.Subscribe != Protocol.SubscribeType.Load)
                return true;
            foreach (IPriceRestraint restraint in _restraints.Values)
                if (!restraint.Validate(item))
                    return false;
            return true;
        }

		public void Register(IEnumerable<PriceRestraintRec> restraints)
		{
			// A null list is ignored and nothing is registered.
			if (restraints == null)
				return;

			foreach (PriceRestraintRec restraint in restraints)
			{
                Log.WriteLine(Severity.Prf, string.Format("Restraint registered - {0}", restraint));
				Register(TypedPriceRestraint.Create(restraint));
			}
		}

		public void Register(PriceRestraint restraint)
		{
			string key = restraint.Key;
			// An existing key is overwritten, so registering the same type and group twice keeps
			// only the later value.
			if (_restraints.ContainsKey(key))
				_restraints[key] = restraint;
			else
				_restraints.Add(key, restraint);
		}

		public IEnumerable<PriceRestraintRec> GetRecords()
		{
		    // The built-in restraints can return null from ToRecord; the where clause drops those
		    // so only typed restraints come back.
		    return from pr in _restraints.Values
                   select pr.ToRecord() into priceRestraintRec
                   where priceRestraintRec != null
                   select priceRestraintRec;
		}

		public TypedPriceRestraint FindTypedRestraint(RestraintType type, GroupType applicableType)
		{
			string key = TypedPriceRestraint.GetKey(type, applicableType);
			// Returns null when no restraint is held under that key.
			return _restraints.ContainsKey(key) ? (TypedPriceRestraint)_restraints[key] : null;
		}
	}
}
