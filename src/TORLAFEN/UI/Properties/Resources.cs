/*
 * Hands out the UI framework's bitmaps by name from one embedded resource set. Each property calls
 * GetBitmap, which reads through a ResourceManager created on first use, together with the Culture
 * setting. Each read asks the manager again rather than keeping the image.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace TORLAFEN.UI.Properties
{
	/// <summary>
	/// Images of the UI framework, read from TORLAFEN.UI.Properties.Resources; an image that is not
	/// there is null.
	/// </summary>
	internal static class Resources
	{
		private static ResourceManager _resourceManager;

		internal static ResourceManager ResourceManager
		{
			get { return _resourceManager ?? (_resourceManager = new ResourceManager("TORLAFEN.UI.Properties.Resources", typeof(Resources).Assembly)); }
		}

		internal static CultureInfo Culture { get; set; }

		private static Bitmap GetBitmap(string name)
		{
			// A null Culture lets the manager use the current UI culture. A missing name gives
			// null, and a stored object that is not a Bitmap throws on the cast.
			return (Bitmap)ResourceManager.GetObject(name, Culture);
		}

		internal static Bitmap Copy { get { return GetBitmap("Copy"); } }
		internal static Bitmap csv { get { return GetBitmap("csv"); } }
		internal static Bitmap DeleteHS { get { return GetBitmap("DeleteHS"); } }
		internal static Bitmap FontDialogHS { get { return GetBitmap("FontDialogHS"); } }
		internal static Bitmap Save_As { get { return GetBitmap("Save_As"); } }
		internal static Bitmap tree_minus16x16 { get { return GetBitmap("tree_minus16x16"); } }
		internal static Bitmap tree_plus16x16 { get { return GetBitmap("tree_plus16x16"); } }
		internal static Bitmap Window_Edit { get { return GetBitmap("Window_Edit"); } }
	}
}
