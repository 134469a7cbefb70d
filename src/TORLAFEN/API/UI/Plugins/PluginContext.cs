namespace TORLAFEN.API.UI.Plugins {
	using TORLAFEN.API;

	/// <summary>
	/// Represents a context which can be sent to a plugin
	/// </summary>
	public class PluginContext
	{

		Contract _contract;

		/// <summary>
		/// The context hub this context uses, if any
		/// </summary>
		public IContextHub ContextHub { get; }

		/// <summary>
		/// The contract
		/// </summary>
		public virtual Contract Contract {
			get { return _contract; }
			set { _contract = value; }
		}


		/// <summary>
		/// Creates a new PluginContext
		/// </summary>
		public PluginContext() {
		}

		/// <summary>
		/// Creates a new PluginContext
		/// </summary>
		/// <param name="contextContextHub">The context hub</param>
		public PluginContext(IContextHub contextContextHub) : this(contextContextHub, null) { }

		/// <summary>
		/// Creates a new PluginContext
		/// </summary>
		/// <param name="contract">The contract</param>
		public PluginContext(Contract contract) : this(null, contract) { }

		/// <summary>
		/// Creates a new PluginContext
		/// </summary>
		/// <param name="contextHub">The context hub</param>
		/// <param name="contract">The contract</param>
		public PluginContext(IContextHub contextHub, Contract contract) {
			this.ContextHub = contextHub;
			// Assigns the field directly, so a subclass override of the Contract setter never runs
			// during construction.
			this._contract = contract;
		}

		/// <summary>
		/// Creates a new PluginContext with the given contract
		/// </summary>
		/// <param name="contract">The contract</param>
		/// <returns>A PluginContext containing the given contract</returns>
		public static implicit operator PluginContext(Contract contract) {
			// A null contract still yields a non-null context, holding neither hub nor contract.
			return new PluginContext(contract);
		}

		/// <summary>
		/// Retrieves the contract the given context contains
		/// </summary>
		/// <param name="context">The context</param>
		/// <returns>The contract the context contains</returns>
		public static implicit operator Contract(PluginContext context) {
			// Reads through the virtual property, so a subclass override decides the result. A
			// null context throws NullReferenceException here.
			return context.Contract;
		}

	}
}
