/*
 * Draws floating-window captions and looks up localized strings. Resources builds its list of
 * resource managers lazily, by scanning loaded assemblies for manifest resources ending in
 * .strings.resources, and also accepts managers added explicitly. It keeps a list of resource sets
 * for the current UI culture and rebuilds it when the culture changes. Localize uses the English
 * text in brackets as the key, returns the first non-empty match across the sets, and otherwise
 * falls back to the English text. Localize(object) routes strings, actions, numbers, localized
 * types and enums through type converters before that lookup.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Reflection;
using System.CodeDom.Compiler;
using System.Globalization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI.Actions;
using VisualStyles = System.Windows.Forms.VisualStyles;

namespace TORLAFEN.UI
{
	public static class RenderTools
	{
		/// <summary>
		/// Отрисовывает заголовок, как у плавающего окна.
		/// </summary>
		public static void RenderSmallCaption( Graphics g, Control control, bool isActive, bool isCentered )
		{
			// Colors
			Color beginColor;
			Color endColor;
			Color textColor;
			// Picks the active or inactive caption colors. If the gradient ends differ in
			// brightness by less than 0.25, the text color replaces the end color; for example,
			// brightnesses 0.50 and 0.60 differ by 0.10, so endColor becomes textColor.
			if ( isActive )
			{
				beginColor = SystemColors.ActiveCaption;
				endColor = SystemColors.GradientActiveCaption;
				textColor = SystemColors.ActiveCaptionText;
			}
			else
			{
				beginColor = SystemColors.InactiveCaption;
				endColor = SystemColors.GradientInactiveCaption;
				textColor = SystemColors.InactiveCaptionText;
			}

			// End Color Them
			if ( Math.Abs( endColor.GetBrightness() - beginColor.GetBrightness() ) < 0.25 )
				endColor = textColor;

			// The text box is the client rectangle shrunk by the control's Padding; a 200x20
			// client with padding 4 on each side gives a 192x12 box at (4,4).
			Rectangle r = new Rectangle( control.ClientRectangle.Left + control.Padding.Left, control.ClientRectangle.Top + control.Padding.Top,
				control.ClientRectangle.Width - control.Padding.Size.Width, control.ClientRectangle.Height - control.Padding.Size.Height );

			// With visual styles, the themed small-caption part fills the whole client rectangle.
			// Otherwise a vertical bell-shaped gradient, peaking at the end color 5% down, is
			// painted and the text is drawn with GDI+.
			if ( VisualStyles.VisualStyleRenderer.IsSupported )
			{
				VisualStyles.VisualStyleRenderer vs = new VisualStyles.VisualStyleRenderer( isActive ? VisualStyles.VisualStyleElement.Window.SmallCaption.Active : VisualStyles.VisualStyleElement.Window.SmallCaption.Inactive );
				vs.DrawBackground( g, control.ClientRectangle );
				if ( isCentered )
					TextRenderer.DrawText( g, control.Text, control.Font, r, textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding );
				else
					TextRenderer.DrawText( g, control.Text, control.Font, new Point( control.Padding.Left, control.Padding.Top ), textColor, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.LeftAndRightPadding );
			}
			else
			{
				using ( LinearGradientBrush brush = new LinearGradientBrush( control.Bounds, beginColor, endColor, LinearGradientMode.Vertical ) )
				{
					brush.SetSigmaBellShape( 0.05f, 0.50f );
					g.FillRectangle( brush, control.ClientRectangle );
				}

				using ( Brush textBrush = new SolidBrush( textColor ) )
				{
					// Text
					if ( isCentered )
					{
						StringFormat format = StringFormat.GenericDefault;
						format.Alignment = StringAlignment.Center;
						g.DrawString( control.Text, control.Font, textBrush, r, format );
					}
					else
					{
						g.DrawString( control.Text, control.Font, textBrush, control.Padding.Left, control.Padding.Top );
					}
				}
			}
		}
	}

	/// <summary>
	/// Класс, отвечающий за локализацию
	/// </summary>
	public class Resources
	{
		//-------------------------------------------------------------------------
		#region Fields ( Resource managers list )

		/// <summary>
		/// Resources to localize.
		/// </summary>
		private static List<ResourceManager> rmlist;
		/// <summary>
		/// Sets fetched from rmlist for rsListCulture, kept in rmlist order; GetString searches
		/// them in that order.
		/// </summary>
		private static List<ResourceSet> rslist;
		private static CultureInfo rsListCulture;

		/// <summary>
		/// Guards the one-time setup in Initialize.
		/// </summary>
		private static readonly object _syncRoot = new object();

		#endregion

		/// <summary>
		/// A manager whose BaseName matches an existing one, ignoring case, is not added again; a
		/// new one forces the sets to reload.
		/// </summary>
		public static void AddResourceManager( ResourceManager rm, Assembly assembly )
		{
			Initialize();
			if ( !rmlist.Exists( x => string.Compare( x.BaseName, rm.BaseName, StringComparison.InvariantCultureIgnoreCase ) == 0 ) )
				InternalAddResourceManager( rm, assembly );
		}

		public static void Initialize()
		{
			lock ( _syncRoot )
			{
				// rmlist doubles as the initialized flag, so the scan, the first load and the
				// culture-change subscription each happen once.
				if ( rmlist != null ) return;

				rmlist = new List<ResourceManager>();
				rslist = new List<ResourceSet>();

				try
				{
					foreach ( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() )
					{
						/* ищем ресурсы *.Strings.resources */
						object[] acAttributes = asm.GetCustomAttributes( typeof( AssemblyCompanyAttribute ), true );

						bool useAsm = true;

						// Only the first company attribute is checked.
						if ( acAttributes.Length > 0 )
						{
							if ( acAttributes[0] is AssemblyCompanyAttribute )
							{
								var ac = (AssemblyCompanyAttribute)acAttributes[0];
								// Assemblies without a company attribute, or with an empty
								// company, or with "TORLAFEN" in any case, are scanned for
								// resources. All others are skipped.
								useAsm = string.IsNullOrEmpty( ac.Company ) || string.Compare( ac.Company, "TORLAFEN", StringComparison.OrdinalIgnoreCase ) == 0;
							}
						}

						if ( !useAsm )
							continue;

						string[] resources;
						// An assembly whose resource names cannot be read is logged and skipped,
						// and the scan continues.
						try { resources = asm.GetManifestResourceNames(); }
						catch ( Exception ex ) { WriteMRInfo( string.Format( "Error occurred: {0}", ex.Message ) ); continue; }

						foreach ( string resource in resources )
						{
							if ( resource.ToLower().EndsWith( ".strings.resources" ) )
							{
								// The base name drops only the .resources suffix, so
								// App.UI.Strings.resources gives App.UI.Strings. Reloading waits
								// for the single ReloadResources call after the scan.
								var rm = new ResourceManager( resource.Substring( 0, resource.Length - ".resources".Length ), asm ) { IgnoreCase = true };
								InternalAddResourceManager( rm, asm, false );
							}
						}
					}
				}
				catch ( Exception ex )
				{
					WriteMRInfo( string.Format( "Error occurred: {0}", ex.Message ) );
				}

				ReloadResources( true );

				// Later culture changes reload without force, which rebuilds the sets only when
				// the current culture differs from rsListCulture.
				CultureManager.UICultureChanged += ci => ReloadResources( false );
			}
		}

		private static void InternalAddResourceManager( ResourceManager rm, Assembly assembly, bool forceReloadResources = true )
		{
			try
			{
				// Fetching the invariant set probes the manager; if its resources are missing,
				// this throws MissingManifestResourceException and the manager is logged and left
				// out.
				rm.GetResourceSet( CultureInfo.InvariantCulture, false, true );
				rmlist.Add( rm );
				if ( forceReloadResources )
					ReloadResources( force: true );
			}
			catch (MissingManifestResourceException ex)
			{
				WriteMRInfo( string.Format( "Invalid ResourceManager: {0}", ex ) );
			}
		}

		private static void ReloadResources( bool force = false )
		{
			if ( force || !CultureManager.IsCurrentCulture( rsListCulture ))
			{
				rslist.Clear();
				rsListCulture = CultureInfo.CurrentUICulture;
				// The default culture reads the invariant resources instead of its own, and a
				// manager with no set for the culture adds nothing.
				bool useInvariantCulture = CultureManager.IsDefaultCulture( rsListCulture );
				foreach ( var rm in rmlist )
				{
					var rs = rm.GetResourceSet( useInvariantCulture ? CultureInfo.InvariantCulture : rsListCulture, true, true );
					if ( rs != null )
						rslist.Add( rs );
				}
			}
		}


		private static string GetString( Type sourceType, string key, string def, bool usedef )
		{
			Initialize();

			string rv = null;

			// The first non-empty value wins, so managers registered earlier take precedence for
			// duplicate keys. When no set has the key, def is used if allowed and non-empty;
			// otherwise a marker string is returned.
			foreach ( var rs in rslist )
			{
				rv = rs.GetString( key );
				if ( !string.IsNullOrEmpty( rv ) ) break;
			}

			if ( string.IsNullOrEmpty( rv ) )
			{
				rv = usedef && !string.IsNullOrEmpty( def ) ? def : "!!!res not found!!!";
			}

			return rv;
		}

		//-------------------------------------------------------------------------

		private static void WriteStackTraceMRInfo( Type sourceType, string key )
		{
		}

		internal static void WriteMRInfo( string msg, bool isMissingResource = false )
		{
		}

		//-------------------------------------------------------------------------

		[Obsolete( "Use Localize or LicalizeIf methods." )]
		public static string GetString( string key )
		{
			return GetString( null, key, null, false );
		}


		/// <summary>
		/// Возвращает перевод строки, используя точку вызова как источник ресурсов.
		/// </summary>
		public static string Localize( string engstr, params object[] p )
		{
			return Localize( null, engstr, p );
		}
		internal static string Localize( Type sourceType, string engstr, params object[] p )
		{
			if ( string.IsNullOrEmpty( engstr ) ) return engstr;

			if ( p == null || p.Length == 0 )
			{
				// The key is the English text in square brackets, passed through
				// EscapeControlChars, so "Open" looks up "[Open]". A missing key yields the
				// unbracketed default, while a result that begins with a bracket has its first and
				// last characters removed.
				string res = GetString( sourceType, ( "[" + engstr + "]" ).EscapeControlChars(), engstr, true );
				if ( !string.IsNullOrEmpty( res ) && res.StartsWith( "[" ) )
					res = res.Substring( 1, res.Length - 2 ); // нужно скобки убрать сдесь.

				return res.UnescapeControlChars();
			}
			else
			{
				// With arguments, the format string is localized first and then filled in by
				// string.Format.
				string f = Localize( sourceType, engstr );
				return string.Format( f, p );
			}
		}


		public static string LocalizeIf( string engstr )
		{
			return LocalizeIf( null, engstr );
		}
		internal static string LocalizeIf( Type sourceType, string engstr )
		{
			// Text that IsLocalized accepts is returned unchanged, without a lookup.
			return IsLocalized( engstr ) ? engstr : Localize( sourceType, engstr );
		}

		public static string Localize( object obj, CultureInfo culture = null )
		{
			// Checks run in this order: null, then strings, then actions via their LocalizedText.
			// Primitive numbers and types marked with LocalizedAttribute go through ToString, and
			// everything else goes through a type converter.
			if ( obj == null ) return null;
			if ( obj is string ) return LocalizeIf( (string)obj );
			if ( obj is TORLAFEN.UI.Actions.Action ) return ((TORLAFEN.UI.Actions.Action)obj).LocalizedText;
			if ( IsNumber( obj ) || IsLocalized( obj ) ) return obj.ToString();

			Type type = obj.GetType();
			TypeConverter tc = TypeDescriptor.GetConverter( type );

			bool IsLocalizedConverter = IsLocalized( tc );

			// Enums without a marked converter are converted by LocalizedEnumConverter instead. A
			// marked converter's result is returned as is; other results go through LocalizeIf.
			if ( typeof( Enum ).IsAssignableFrom( type ) && !IsLocalizedConverter )
			{
				tc = new LocalizedEnumConverter( type );
			}

			string engstr = tc.ConvertToString( null, culture ?? CultureInfo.CurrentUICulture, obj );

			return IsLocalizedConverter ? engstr : LocalizeIf( type, engstr );
		}

		#region Helper methods

		/// <summary>
		/// Возвращает true, если текст не нужно переводить, ибо он локализован.
		/// </summary>
		public static bool IsLocalized( string engstr )
		{
			// In the default UI culture, text whose characters are all code 255 or below counts as
			// already localized, and any higher character means it needs translating; other
			// cultures invert this. So "File" returns true in the default culture and false
			// elsewhere.
			if ( string.IsNullOrEmpty( engstr ) ) return false;

			bool neednot = CultureManager.IsDefaultCulture( CultureInfo.CurrentUICulture );

			foreach ( char c in engstr )
			{
				if ( c > 255 ) return !neednot;
			}

			return neednot;
		}


		private static bool IsLocalized( object item )
		{
			Type type = item.GetType();
			// True only for types carrying LocalizedAttribute, inherited attributes included.
			return (!type.IsValueType || !type.IsPrimitive) &&
				type.GetCustomAttributes( typeof( LocalizedAttribute ), true ).Length > 0;
		}

		internal static bool IsNumber( object obj )
		{
			Type t = obj.GetType();
			// Every primitive type except bool counts as a number, including char and IntPtr.
			return t.IsPrimitive && t != typeof( object ) && t != typeof( string ) && t != typeof( bool );
		}

		#endregion
	}
}
