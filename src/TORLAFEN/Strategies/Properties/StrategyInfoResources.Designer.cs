namespace TORLAFEN.Strategies.Properties {
	/// <summary>
	///   A strongly-typed resource class for the strategy descriptions (StrategyInfoResources.resx).
	/// </summary>
	internal class StrategyInfoResources {

		private static global::System.Resources.ResourceManager resourceMan;

		internal StrategyInfoResources() {
		}

		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					resourceMan = new global::System.Resources.ResourceManager("TORLAFEN.Strategies.Properties.StrategyInfoResources", typeof(StrategyInfoResources).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>The note shown above a strategy's rules in the strategy information dialog.</summary>
		internal static string RulesDisclaimer {
			get { return ResourceManager.GetString("RulesDisclaimer"); }
		}
	}
}
