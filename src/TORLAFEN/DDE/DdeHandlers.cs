/*
 * Maps advised items to handler objects and produces their text. DdeHandlers keeps one Definition
 * per item Name, and each Definition keeps one DdeHandler per ParamStr, built by reflection from a
 * handler type that subclasses supply through CreateDefinition. For REQ items or symbol names,
 * Execute first resolves a core object through FindCoreObject. The handler then takes its value
 * from a public method, a public property or a column view and writes it into AdvisedValue.Data. A
 * change of core clears Constant and forces re-requests.
 */
using System;
using System.Reflection;
using System.Collections;
using TORLAFEN.UI.View;
using TORLAFEN.API;

namespace TORLAFEN.DDE
{
	/// <summary>
	/// Marks whether an item's result may be treated as constant. Where the attribute is absent,
	/// Execute assumes true.
	/// </summary>
	public class ConstantAttribute : Attribute
	{
		bool _value = true;
		public ConstantAttribute(bool value)
		{
			_value = value;
		}
		public bool Value{ get{ return _value; } }
	}

	public abstract class DdeHandler
	{
		internal AdvisedValue value;
		private Definition def;

		internal DdeHandler(AdvisedValue value,Definition def)
		{
			this.value = value;
			this.def = def;
		}
		abstract public bool Valid{ get; }
		public string id
		{
			get{ return value.Name; }
		}
		public virtual bool IsReq
		{
			get{ return value.Params[0]=="REQ"; }
		}

		public void Execute()
		{
			// Once an item is Constant it is not recomputed until the Core setter or
			// Definition.Remove clears the flag.
			if (value.Constant)
				return; //silent fail

			try
			{
				string cmd = value.Params[0];
					
				// The command is the first parameter. It is matched case-insensitively against
				// public instance method names.
				MethodInfo method = this.GetType().GetMethod(cmd,BindingFlags.Instance|BindingFlags.Public|BindingFlags.IgnoreCase);
				// Only methods declared by concrete handler types are items; base members are not.
				if (method!=null && method.DeclaringType.IsAssignableFrom(typeof(DdeHandler)))
					method = null;
				if (method!=null)
				{	
					method.Invoke(this,null);
					// Invoking a method always yields "OK" as the item data. The method's return
					// value is ignored.
					value.Data="OK";

					bool IsConstant = true;
					object[] attr = method.GetCustomAttributes(typeof(ConstantAttribute),true);
					if (attr!=null && attr.Length>0)
						IsConstant = (attr[0] as ConstantAttribute).Value;

					// Without a Core the result is never constant, so the item runs again on its
					// next request.
					value.Constant = Core!=null && IsConstant;
				}
				else
				{
					PropertyInfo p = this.GetType().GetProperty(cmd,BindingFlags.Instance|BindingFlags.Public|BindingFlags.IgnoreCase);
					if (p!=null)
					{
						// An attribute on the property wins. Otherwise the handler class's
						// attribute applies, and otherwise the default is true.
						bool IsConstant = true;
						object[] attr = p.GetCustomAttributes(typeof(ConstantAttribute),true);
						if (attr!=null && attr.Length>0)
							IsConstant = (attr[0] as ConstantAttribute).Value;
						else
						{
							attr = this.GetType().GetCustomAttributes(typeof(ConstantAttribute),true);
							if (attr!=null && attr.Length>0)
								IsConstant = (attr[0] as ConstantAttribute).Value;
						}
						
						
						// With no Core or an invalid handler the item reports "0" and stays
						// non-constant, so it is retried.
						if (Core!=null && Valid)
							value.Data = p.GetValue(this,null).ToString();
						else
							value.Data = "0";
						value.Constant = Core!=null && IsConstant && Valid;
					}
					else
					{
						// The fallback treats the whole ParamStr as a column name. A null result
						// (no view or no Core) makes the item constant before throwing, so it is
						// not retried.
						string data = def.Owner.GetColumnValue(this);
						if (data!=null)
						{
							value.Data = data;
						}
						else
						{
							value.Constant = true;
							throw new Exception("Unknown item");
						}
					}
				}
			}
			catch(TargetInvocationException e)
			{
				// Rethrows the handler's own exception. A TargetInvocationException without an
				// inner exception is swallowed.
				if (e.InnerException!=null)
					throw e.InnerException;
			}
		}

		internal Definition Def{ get{ return def; } }
		public object Core{ get{ return def.Core; } }
		public virtual bool DelayedCore
		{ 
			get{ return false; }
		}
	}

	internal abstract class DdeHandlers
	{
		private delegate string ColumnValueDelegate(object Core, string Column);
		private event ColumnValueDelegate ColumnValue;
		public string GetColumnValue(DdeHandler handler)
		{
			// Returns null when no column view has been registered or the definition has no Core.
			if (ColumnValue!=null && handler.Def.Core!=null)
				return ColumnValue(handler.Def.Core, handler.value.ParamStr);
			return null;
		}
		internal void SetColumnView<T>(TORLAFEN.UI.View.ExtView<T> extView)
		{
			// Only the first registered view is used, and later calls do nothing. An unknown
			// column returns a text rather than null, so Execute shows it as the data.
			if (ColumnValue==null)
				ColumnValue+=new ColumnValueDelegate(delegate(object Core, string Column)
				{
					TORLAFEN.UI.View.IColumn<T> c = extView[Column];
					if (c!=null)
						return c.GetString((T)Core);
					return "Unknown field name";
				});
		}

		private FindCoreObject FindCoreObject;

		private DdeApiIB _Api;
		public DdeHandlers(DdeApiIB Api,FindCoreObject FindCoreObject)
		{
			this.FindCoreObject = FindCoreObject;
			_Api = Api;
		}

		public DdeApiIB Api{ get{ return _Api; } }

		/// <summary>
		/// Creates the Definition and the handler when they are missing.
		/// </summary>
		public DdeHandler this[AdvisedValue value]
		{
			get
			{
				return GetDefinition(value.Name, true).GetItem(value, true);
			}
		}

		protected internal abstract Definition CreateDefinition(string id);

		public void Execute(AdvisedValue value)
		{
			Definition _def = GetDefinition(value.Name, true);
			DdeHandler _handler = _def.GetItem(value, true);

			// A REQ item passes the second parameter, with the item name, to FindCoreObject. On
			// failure, CheckReRequest with null drops any old Core and resets the other items
			// before the error is rethrown.
			if (value.Params.Length>0 && value.Params[0]=="REQ")
			{
				// quote data
				object core;
				try
				{
					core = FindCoreObject(value.Name, value.Params[1]);
				}
				catch
				{
					_def.CheckReRequest(_handler,null);
					throw;
				}
				// If the core is unchanged, the items are kept. A different core replaces the old
				// one and resets the other items. The REQ item itself becomes a constant "OK".
				_def.CheckReRequest(_handler,core);
				value.Constant = true;
				value.Data = "OK";
				return;
			}
            
			// Non-indexed names without a core are looked up as a symbol with an empty first
			// argument. Lookup errors are ignored, so the handler still runs and reports "0" or
			// the column fallback.
			if (_def.Core==null && !value.Name.StartsWith("id"))
				// not found yet, maybe its a symbol
			{
				object obj=null;
				try
				{
					obj = FindCoreObject(string.Empty,value.Name);
					if (obj!=null)
						_def.CheckReRequest(_handler,obj);
				}
				catch
				{
				}
			}

			_handler.Execute();
		}

		public void Unadvise(AdvisedValue value)
		{
			// Does not create a Definition. The Definition is dropped once its last item is
			// unadvised.
			Definition _def = GetDefinition(value.Name, false);
			if (_def!=null)
			{
				_def.Unadvise(value);
				if (_def.Empty)
					m_Definitions.Remove(value.Name);
			}
		}

		public void UnadviseAll()
		{
			m_Definitions.Clear();
		}		

		public void CoreChanged(object core)
		{
			foreach(Definition _def in m_Definitions.Values)
			{
				// Every definition whose Core equals the given object re-executes its non-REQ
				// items.
				if (_def.Core!=null && core!=null && _def.Core.Equals(core))
					_def.Changed();
			}
		}

		public void RefreshDelayedCore(string id, object Core)
		{
			Definition _def = GetDefinition(id, false);
			if (_def!=null)
				_def.Core = Core;
		}

		private System.Collections.SortedList m_Definitions = new System.Collections.SortedList();
		private Definition GetDefinition(string id, bool orCreate)
		{
			Definition _def = m_Definitions[id] as Definition;
			if (_def==null && orCreate)
			{
				_def = CreateDefinition(id);
				m_Definitions[id] = _def;
			}
			return _def;
		}
	}

	internal class Definition
	{
		private string id;
		private object _Core;
		private Type TypeHandler;
		internal DdeHandlers Owner;

		public Definition(DdeHandlers Owner, Type TypeHandler, string id)
		{
			this.TypeHandler = TypeHandler;
			this.id = id;
			this.Owner = Owner;
		}

		internal DdeApiIB Api{ get{ return Owner.Api; } }

		public object Core
		{
			get{ return _Core; }
			set
			{
				// Compares references, so an equal but distinct object still counts as a change
				// and resets every item.
				if (_Core!=value)
				{
					_Core = value;
					foreach(DdeHandler h in m_Items.Values)
					{
						h.value.Constant = false;
						h.value.ForceRerequest = true;
					}
				}
			}
		}
		public DdeHandler GetItem(AdvisedValue value, bool orCreate)
		{
			// Keyed by ParamStr, so items with the same Name but different parameters get separate
			// handlers.
			DdeHandler _handler = m_Items[value.ParamStr] as DdeHandler;
			if (_handler==null && orCreate)
			{
				_handler = CreateHandler(value, Core);
			}
			return _handler;
		}
		public DdeHandler Req
		{
			get
			{
				// Returns the first REQ handler in key order, or null.
				foreach(DdeHandler h in m_Items.GetValueList())
				{
					if (h.IsReq)
						return h;
				}
				return null;
			}
		}

		public bool Empty
		{
			get
			{
				return m_Items.Count==0;
			}
		}

        /// <summary>
        /// Returns true when the core is unchanged, meaning both are null or Equals holds.
        /// Otherwise it replaces Core and calls Remove(dh). For example, with Core X and NewCore Y,
        /// Core becomes Y and the other REQ handlers are dropped.
        /// </summary>
        public bool CheckReRequest(DdeHandler dh, object NewCore)
		{
			if (Core==null && NewCore==null)
				return true;
			if (NewCore!=null && Core!=null && Core.Equals(NewCore))
				return true;
			Core = NewCore;
			Remove(dh);
			return false;
		}

		public void Add(string item, DdeHandler dh)
		{
			m_Items.Add(item,dh);
		}

		public void Remove(DdeHandler h)
		{
			// resend quotes + resend unresolved symbols

			for(int i=m_Items.Count-1;i>=0;i--)
			{
				// Walks from the end so that RemoveAt does not shift indexes still to be visited.
				// The given handler and non-REQ ones are blanked, which posts an advise or flags a
				// re-request.
				DdeHandler dh = m_Items.GetByIndex(i) as DdeHandler;
				if (dh.IsReq && dh!=h)
					m_Items.RemoveAt(i);
				else
				{
					dh.value.Constant = false;
					dh.value.Data = string.Empty;
				}
			}
		}

		public void Unadvise(AdvisedValue value)
		{
			m_Items.Remove(value.ParamStr);
		}

		private DdeHandler CreateHandler(AdvisedValue value, object core)
		{
			// The handler type must declare a non-public instance constructor taking
			// (AdvisedValue, Definition).
			DdeHandler _handler = 
				TypeHandler.GetConstructor(BindingFlags.NonPublic|BindingFlags.Instance,null
				, new Type[]{typeof(AdvisedValue),typeof(Definition)}, null).
				Invoke(new object[]{value, this}) as DdeHandler;
			Add(value.ParamStr, _handler);
			return _handler;
		}

		// called when this type of data has changed

		public void Changed()
		{
			// REQ items are skipped because they only select the core.
			foreach(DdeHandler dh in m_Items.Values)
			{
				if (!dh.IsReq)
					dh.Execute();
			}
		}

		private System.Collections.SortedList m_Items = new System.Collections.SortedList();
	}
}
