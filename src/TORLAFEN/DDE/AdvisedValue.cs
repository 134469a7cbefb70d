/*
 * Tracks one advised topic/item pair, together with its DDEML string handles and its current text.
 * Setting Data pushes an advise through DdePostAdvise. While the connection is inside a callback
 * it sets ForceRerequest instead. The item string has the form name?param?param, where the name
 * may be idN[filter]. Instances sort by topic, then by item.
 */
using System;

namespace TORLAFEN.DDE
{
	public class AdvisedValue : IComparable
	{
		public bool SingleRequest = false;
		private DdeConnection connection;
		public AdvisedValue(DdeConnection connection,string topic,string item,IntPtr hTopic,IntPtr hItem)
		{
			// Only the topic is lowercased, so Key and CompareTo treat topics without regard to
			// case but items with case.
			m_Topic = topic.ToLower();
			m_Item = item;
			m_hTopic = hTopic;
			m_hItem = hItem;
			this.connection = connection;
		}

		public uint PostAdvise()
		{
			// An idInst of 0 means there is no DDEML instance, so the method returns 0 without
			// calling.
			if (connection.idInst != 0)
				return DDEML.DDE.DdePostAdvise(connection.idInst, HTopic, HItem);
			else
				return 0;
		}

		private string m_Data = string.Empty;
		public string Data
		{
			get{ return m_Data; }
			set
			{
				if (m_Data!=value)
				{
					m_Data = value;
					// Inside the connection's callback no advise is posted. If the change did not
					// come from this value's own callback, it is marked for a later re-request.
					if (!connection.InCallback)
						PostAdvise();
					else
					{
						if (!InCallback)
							ForceRerequest = true;
					}
				}
			}
		}

		private bool m_Constant = false;
		public bool Constant{
			get{ return m_Constant; }
			set{ m_Constant = value; }
		}
		public int Counter = 1;

		private bool m_ForceRerequest = false;
		public bool ForceRerequest{
			get{ return m_ForceRerequest; }
			set{ m_ForceRerequest = value; }
		}

		private IntPtr m_hTopic;
		public IntPtr HTopic{ get{ return m_hTopic; } }
		private IntPtr m_hItem;
		public IntPtr HItem{ get{ return m_hItem; } }
		private string m_Topic;
		public string Topic{ get{ return m_Topic; } }
		private string m_Item;
		public string Item{ get{ return m_Item; } }

		public string Name{
			get
			{
				// For example, "id3[ABC]?REQ?x" gives the Name "id3[ABC]".
				int i = Item.IndexOf("?");
				if (i>-1)
					return Item.Substring(0,i);
				else
					return Item;
			}
		}
		public bool IsIndexed{
			get
			{
				return Name.StartsWith("id");
			}
		}
		/// <summary>
		/// For example, "id3[ABC]" is cut to "id3", and the digits after "id" give 3. "idx" fails
		/// TryParse and returns -1.
		/// </summary>
		public int Index{
			get{
				if (IsIndexed)
				{
					int i=-1;
					i = Name.IndexOf("[");
					string index;
					if (i>-1)
						index = Name.Substring(0,i);
					else
						index = Name;
					if (Int32.TryParse(index.Substring(2), out i))
						return i;
				}
				return -1;
			}
		}
		/// <summary>
		/// "id3[ABC]" gives "ABC". A name without "[" gives an empty string.
		/// </summary>
		public string Filter{
			get{
				string filter = string.Empty;
				int i = Name.IndexOf("[");
				if (i>-1)
				{
					filter = Name.Substring(i+1);
					i = filter.LastIndexOf("]");
					if (i>-1)
						filter = filter.Substring(0,i);
				}
				return filter;
			}
		}
		public string ParamStr{
			get
			{
				int i = Item.IndexOf("?");
				if (i>-1)
					return Item.Substring(i+1);
				return string.Empty;
			}
		}
		/// <summary>
		/// The parameters are uppercased, so "REQ?abc" becomes {"REQ","ABC"}. An empty ParamStr
		/// gives an empty array.
		/// </summary>
		public string[] Params{
			get
			{
				string s = ParamStr.ToUpper();
				if (s!=string.Empty)
					return s.Split('?');
				else 
					return new string[]{};
			}
		}

		internal bool _InCallback = false;
		public bool InCallback{ get{ return _InCallback; } }

		internal static string GetKey(string topic, string item)
		{ return topic+"_"+item; }
		internal string Key{ get{ return GetKey(Topic,Item); } }

		/// <summary>
		/// obj is expected to be an AdvisedValue, because it is cast with as and then used without
		/// a check.
		/// </summary>
		public int CompareTo(object obj)
		{
			AdvisedValue o = obj as AdvisedValue;
			int result = Topic.CompareTo(o.Topic);
			if (result!=0)
				return result;
			return Item.CompareTo(o.Item);
		}
	}
}
