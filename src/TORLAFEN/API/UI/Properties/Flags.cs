namespace TORLAFEN.API.UI.Properties {
	/// <summary>
	/// The flag images the deal widgets show beside a currency pair's two currencies, read from
	/// Properties/Flags.resx by currency code; a flag the .resx lacks comes back null.
	/// </summary>
	internal class Flags {

		private static global::System.Resources.ResourceManager resourceMan;

		internal Flags() {
		}

		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					resourceMan = new global::System.Resources.ResourceManager("TORLAFEN.API.UI.Properties.Flags", typeof(Flags).Assembly);
				}
				return resourceMan;
			}
		}
	}
}
