/*
 * Keeps named profiles in a serializable list. Save requires a non-empty name and stores a clone,
 * replacing the first entry with that name or appending one; Find and Remove match names exactly.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{

	public class ProfileStorage<T> where T : NamedProfile
	{
		public T Find(string name) { return List.Find(profile => profile.Name == name); }

		public void Save(T profile)
		{
			if (String.IsNullOrEmpty(profile.Name)) throw new Exception("Empty name of the profile");
			T newProfile = profile.Clone() as T;
			int index = List.IndexOf(Find(newProfile.Name));
			if (index == -1) { List.Add(newProfile); return; }
			List[index] = newProfile;
		}

		public void Remove(string name) { List.Remove(Find(name)); }

		[XmlSerializable]
		public List<T> List = new List<T>();
	}
}
