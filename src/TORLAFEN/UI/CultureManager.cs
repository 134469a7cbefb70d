using System;
using System.Globalization;
using System.Threading;

namespace TORLAFEN.UI
{
	/// <summary>
	/// The UI language: English is the default (texts are written in it), another one is chosen by
	/// the user.
	/// </summary>
	public static class CultureManager
	{
		public static event Action<CultureInfo> UICultureChanged;

		public static CultureInfo OSCulture
		{
			get { return CultureInfo.InstalledUICulture; }
		}

		public static CultureInfo SelectedCulture
		{
			get { return Thread.CurrentThread.CurrentUICulture; }
			set
			{
				if (IsCurrentCulture(value)) return;
				Thread.CurrentThread.CurrentUICulture = value;
				UICultureChanged?.Invoke(value);
			}
		}

		public static bool IsCurrentCulture(CultureInfo culture)
		{
			return culture != null && culture.Equals(CultureInfo.CurrentUICulture);
		}

		public static bool IsDefaultCulture(CultureInfo culture)
		{
			return culture == null || culture.Equals(CultureInfo.InvariantCulture) || culture.TwoLetterISOLanguageName == "en";
		}
	}
}
