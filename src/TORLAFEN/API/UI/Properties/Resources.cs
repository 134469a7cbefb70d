/*
 * Serves the UI's images and one text from a single embedded resource table, each under a fixed
 * entry name. Every property reads ResourceManager, which builds the shared manager on its first
 * use. It then asks that manager for its entry under the culture held in Culture. Setting Culture
 * therefore changes the lookups of every property read after it; left null, lookups follow the
 * calling thread's current UI culture. The image properties cast what they get to Bitmap, and the
 * text property reads a string.
 */
namespace TORLAFEN.API.UI.Properties {
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	// The images and texts of the TORLAFEN.API.UI panels and dialogs, read from Properties/Resources.resx;
	// a resource the .resx lacks comes back null.
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources {
		
		/// <summary>
		/// Stays null until the first read of ResourceManager; after that, every property of the
		/// class shares this one manager.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Null by default. A null culture makes each lookup use the thread's current UI culture,
		/// and falls back to the neutral resources when that culture lacks an entry.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		internal Resources() {
		}
		
		/// <summary>
		/// Builds the manager on its first read and hands back the same one afterwards. The base
		/// name must match the embedded resource's name in this assembly; if none matches, the
		/// first lookup throws MissingManifestResourceException rather than returning null.
		/// </summary>
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					// The manager is built into a local and stored in the field only after its
					// constructor returns.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TORLAFEN.API.UI.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		/// Every property reads this on each get, and nothing caches it, so a new value takes
		/// effect on the next read of any resource.
		/// </summary>
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		/// <summary>
		/// Casts the looked-up object to Bitmap. A missing entry gives null, which casts to null,
		/// while an entry of another type throws InvalidCastException. The same holds for each
		/// image property below.
		/// </summary>
		internal static System.Drawing.Bitmap Add {
			get {
				object obj = ResourceManager.GetObject("Add", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap AddGroup {
			get {
				object obj = ResourceManager.GetObject("AddGroup", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap AddNewWatchList {
			get {
				object obj = ResourceManager.GetObject("AddNewWatchList", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Alerts {
			get {
				object obj = ResourceManager.GetObject("Alerts", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Breakout {
			get {
				object obj = ResourceManager.GetObject("Breakout", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap CSV {
			get {
				object obj = ResourceManager.GetObject("CSV", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap CalculatorHS {
			get {
				object obj = ResourceManager.GetObject("CalculatorHS", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Chart_Dot {
			get {
				object obj = ResourceManager.GetObject("Chart_Dot", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Config {
			get {
				object obj = ResourceManager.GetObject("Config", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Configuration_Tools {
			get {
				object obj = ResourceManager.GetObject("Configuration_Tools", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Copy {
			get {
				object obj = ResourceManager.GetObject("Copy", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap DOM {
			get {
				object obj = ResourceManager.GetObject("DOM", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Delete {
			get {
				object obj = ResourceManager.GetObject("Delete", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Document {
			get {
				object obj = ResourceManager.GetObject("Document", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Eye {
			get {
				object obj = ResourceManager.GetObject("Eye", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap FindOptionsChain {
			get {
				object obj = ResourceManager.GetObject("FindOptionsChain", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Folder {
			get {
				object obj = ResourceManager.GetObject("Folder", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap FontDialogHS {
			get {
				object obj = ResourceManager.GetObject("FontDialogHS", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap HistoricalQuotes {
			get {
				object obj = ResourceManager.GetObject("HistoricalQuotes", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap InsertHeaderRow {
			get {
				object obj = ResourceManager.GetObject("InsertHeaderRow", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Paste {
			get {
				object obj = ResourceManager.GetObject("Paste", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Portfolio {
			get {
				object obj = ResourceManager.GetObject("Portfolio", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Refresh {
			get {
				object obj = ResourceManager.GetObject("Refresh", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Remove {
			get {
				object obj = ResourceManager.GetObject("Remove", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap RollBackward {
			get {
				object obj = ResourceManager.GetObject("RollBackward", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap RollForward {
			get {
				object obj = ResourceManager.GetObject("RollForward", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Save2 {
			get {
				object obj = ResourceManager.GetObject("Save2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap SaveAs {
			get {
				object obj = ResourceManager.GetObject("SaveAs", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Thumbs_Up {
			get {
				object obj = ResourceManager.GetObject("Thumbs_Up", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap Window_Undock {
			get {
				object obj = ResourceManager.GetObject("Window_Undock", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		/// Entry names are matched exactly as written, case included, so this image must be stored
		/// under the lowercase name chartbar2.
		/// </summary>
		internal static System.Drawing.Bitmap chartbar2 {
			get {
				object obj = ResourceManager.GetObject("chartbar2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap infinity_icon {
			get {
				object obj = ResourceManager.GetObject("infinity_icon", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap remove_all {
			get {
				object obj = ResourceManager.GetObject("remove_all", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		/// The size in the name is only part of the key; nothing here checks or scales the bitmap's
		/// dimensions.
		/// </summary>
		internal static System.Drawing.Bitmap tree_minus16x16 {
			get {
				object obj = ResourceManager.GetObject("tree_minus16x16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap tree_plus16x16 {
			get {
				object obj = ResourceManager.GetObject("tree_plus16x16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap wrap {
			get {
				object obj = ResourceManager.GetObject("wrap", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		/// GetString returns the text for the culture in use, and a missing entry gives null. An
		/// entry that is not a string throws InvalidOperationException.
		/// </summary>
		internal static string FullDisclosure {
			get {
				return ResourceManager.GetString("FullDisclosure", resourceCulture);
			}
		}
	}
}
