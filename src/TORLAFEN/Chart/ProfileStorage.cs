/*
 * Keeps named chart profiles in one list, reached through a singleton and serialised through the
 * List field. Save stores a clone that replaces any profile with the same name. Remove deletes by
 * name.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI;

namespace TORLAFEN.Chart {
	public class ProfileStorage 	{
		#region Static
		public static ProfileStorage Instance 
		{	
			get {
				return Singleton<ProfileStorage>.Instance;
			}	
		}
		#endregion

		[XmlSerializable]
		public List<ChartProfile> List = new List<ChartProfile>();

		public ChartProfile Find(string Name) {
			return List.Find(delegate(ChartProfile Profile) { return Profile.Name == Name; });
		}
		/// <summary>
		/// A null or empty name throws. The stored object is the Clone result, not the caller's
		/// profile. Only the first source of the stored copy has its ContractInfo cleared.
		/// </summary>
		public void Save(ChartProfile Profile) {
			if(string.IsNullOrEmpty(Profile.Name)) throw new Exception("Empty name of chart profile");

			Profile = Profile.Clone();

			int Index = List.IndexOf(Find(Profile.Name));
			if(Index == -1) List.Add(Profile);
			else List[Index] = Profile;
		
			foreach(HistoryTimeSeries Source in Profile.Sources)
			{	
				Source.ContractInfo = null;
				break;
			}
		}
		/// <summary>
		/// For an unknown name Find returns null, and removing null leaves the list unchanged.
		/// </summary>
		public void Remove(string Name) {
			List.Remove(Find(Name));
		}
	}
}
