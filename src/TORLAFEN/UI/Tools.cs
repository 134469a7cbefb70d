/*
 * Static helpers for a WinForms UI: Win32 message and style constants with P/Invoke signatures for
 * list views, headers, tooltips and scroll bars, plus small enumerable, color, comparer, file,
 * path and font utilities. The class holds only constants, so every helper is independent of call
 * order. A few helpers build on each other: WindowBorderPadding asks IsWinVistaOrHigher before it
 * queries a system metric, both scroll bar checks go through IsScrollVisible and GetScrollBarInfo,
 * and the confirming SafeFileSave wraps the retrying one and calls itself again when the user
 * picks a new file.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;

#endregion

namespace TORLAFEN.UI
{
   public static class Tools
   {
      /// <summary>
      /// Custom DateTime format strings; the "/" is replaced by the culture's date separator, and
      /// the "Today" forms put a dot, not a colon, before the seconds.
      /// </summary>
      public const string FullTimeFormat = "MMM/dd HH:mm";
      public const string TodayTimeFormat = "HH:mm.ss";
      public const string FullTimeFormatPrecise = "MMM/dd HH:mm.ss.fff";
      public const string TodayTimeFormatPrecise = "HH:mm.ss.fff";

      /// <summary>
      /// Index passed to GetSystemMetrics by WindowBorderPadding.
      /// </summary>
      public const int SM_CXPADDEDBORDER = 92;

      /// <summary>
      /// Values for the nBar argument of SetScrollPos and GetScrollPos.
      /// </summary>
      public const int SB_HORZ = 0;
      public const int SB_VERT = 1;
      public const int SB_CTL = 2;
      public const int SB_BOTH = 3;

      /// <summary>
      /// List view message ids are offsets from LVM_FIRST; for example, LVM_GETHEADER is 0x1000 +
      /// 31 = 0x101F.
      /// </summary>
      public const int LVM_FIRST = 0x1000;
      public const int LVM_GETHEADER = (LVM_FIRST + 31);
      public const int LVM_GETCOLUMNW = (LVM_FIRST + 95);
      public const int LVM_SETCOLUMNW = (LVM_FIRST + 96);
      public const int LVM_SETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 54);
      public const int LVM_GETTOOLTIPS = (LVM_FIRST + 78);
      public const int LVM_SCROLL = (LVM_FIRST + 20);

      public const int LVS_EX_INFOTIP = 0x00000400; // listview does InfoTips for you

      // window messages
      public const int WM_HSCROLL = 0x0114;
      public const int WM_VSCROLL = 0x0115;
      public const int WM_MOUSEWHEEL = 0x020A;

      /// <summary>
      /// Passed as idObject to GetScrollBarInfo; as signed ints these are -6, -5 and -4.
      /// </summary>
      private const uint OBJID_HSCROLL = 0xFFFFFFFA;
      private const uint OBJID_VSCROLL = 0xFFFFFFFB;
      private const uint OBJID_CLIENT = 0xFFFFFFFC;

      public const int WM_USER = 0x0400;
      /// <summary>
      /// TTM_SETDELAYTIME is WM_USER + 3 = 0x0403; the TTDT values go in its wParam to choose which
      /// delay is set.
      /// </summary>
      public const int TTM_SETDELAYTIME = (WM_USER + 3);
      public const int TTDT_AUTOMATIC = 0;
      public const int TTDT_AUTOPOP = 2;

      // header item masks
      public const int HDI_WIDTH = 0x0001;
      /// <summary>
      /// Shares bit 0x0001 with HDI_WIDTH, so a mask naming either one asks for the same field.
      /// </summary>
      public const int HDI_HEIGHT = HDI_WIDTH;
      public const int HDI_TEXT = 0x0002;
      public const int HDI_FORMAT = 0x0004;
      public const int HDI_LPARAM = 0x0008;
      public const int HDI_BITMAP = 0x0010;
      public const int HDI_IMAGE = 0x0020;
      public const int HDI_DI_SETITEM = 0x0040;

      // header messages
      public const int HDM_FIRST = 0x1200;
      public const int HDM_GETITEMRECT = (HDM_FIRST + 7);
      public const int HDM_HITTEST = (HDM_FIRST + 6);
      public const int HDM_SETIMAGELIST = (HDM_FIRST + 8);
      public const int HDM_GETITEM = (HDM_FIRST + 11);
      public const int HDM_SETITEM = (HDM_FIRST + 12);
      public const int HDM_ORDERTOINDEX = (HDM_FIRST + 15);

      // header item formats
      public const int HDF_LEFT = 0x0000;
      public const int HDF_RIGHT = 0x0001;
      public const int HDF_CENTER = 0x0002;
      public const int HDF_JUSTIFYMASK = 0x0003;
      public const int HDF_RTLREADING = 0x0004;
      public const int HDF_OWNERDRAW = 0x8000;
      public const int HDF_STRING = 0x4000;
      public const int HDF_BITMAP = 0x2000;
      public const int HDF_BITMAP_ON_RIGHT = 0x1000;
      public const int HDF_IMAGE = 0x0800;
      public const int HDF_SORTUP = 0x0400;
      public const int HDF_SORTDOWN = 0x0200;

      // listview column masks
      public const int LVCF_FMT = 0x0001;
      public const int LVCF_WIDTH = 0x0002;
      public const int LVCF_TEXT = 0x0004;
      public const int LVCF_SUBITEM = 0x0008;
      public const int LVCF_IMAGE = 0x0010;
      public const int LVCF_ORDER = 0x0020;

      [DllImport("user32.dll", CharSet = CharSet.Auto)]
      public static extern bool SetWindowText(HandleRef hWnd, string text);
    
      /// <summary>
      /// The SendMessage overloads differ only in parameter types, so the compiler picks one by the
      /// argument types at each call site.
      /// </summary>
      [DllImport("user32.dll", CharSet = CharSet.Auto)]
      public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

      [DllImport("user32", CharSet = CharSet.Auto)]
      public static extern int PostMessage(HandleRef handle, int msg, int wParam, int lParam);

      [DllImport("User32.dll")]
      public static extern int GetSystemMetrics(int smIndex);

      [DllImport("user32.dll", SetLastError = true)]
      public static extern bool MessageBeep(MessageBeepType type);

      [DllImport("user32.dll")]
      public static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, ref LVCOLUMN lParam);
      
      [DllImport("user32.dll")]
      public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

      [DllImport("user32.dll")]
      public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, IntPtr lParam);

      [DllImport("user32.dll")]
      public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

      /// <summary>
      /// Bound to the wide-character entry point by name, whatever the default CharSet.
      /// </summary>
      [DllImport("user32.dll", CharSet = CharSet.Unicode)]
      public static extern IntPtr SendMessageW(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);


      [DllImport("user32.dll")]
      public static extern int SendMessage(IntPtr hWnd, uint wMsg, IntPtr wParam, HITEM lParam);

      /// <summary>
      /// ExactSpelling makes the runtime look up exactly this entry point name instead of probing A
      /// or W suffixed variants.
      /// </summary>
      [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
      public static extern int SetScrollPos(HandleRef hWnd, int nBar, int nPos, bool bRedraw);

      [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
      public static extern int GetScrollPos(HandleRef hWnd, int nBar);

      /// <summary>
      /// On systems older than major version 6 it returns 0 without calling GetSystemMetrics.
      /// </summary>
      public static int WindowBorderPadding
      {
         get
         {
            if (Tools.IsWinVistaOrHigher())
            {
               return Tools.GetSystemMetrics(SM_CXPADDEDBORDER);
            }

            return 0;
         }
      }

      /// <summary>
      /// Bit values found in SCROLLBARINFO.rgstate. IsScrollVisible compares element 0 to
      /// STATE_SYSTEM_INVISIBLE by equality, not by testing the bit.
      /// </summary>
      public enum ControlStates
      {
         STATE_SYSTEM_NONE = 0,
         STATE_SYSTEM_UNAVAILABLE = 0x00000001, // Disabled
         STATE_SYSTEM_PRESSED = 0x00000008,
         STATE_SYSTEM_INVISIBLE = 0x00008000,
         STATE_SYSTEM_OFFSCREEN = 0x00010000
      }

      /// <summary>
      /// Safe message beep support
      /// </summary>
      public enum MessageBeepType
      {
         Default = -1,
         Ok = 0x00000000,
         Error = 0x00000010,
         Question = 0x00000020,
         Warning = 0x00000030,
         Information = 0x00000040,
      }

      /// <summary>
      /// Moves dt back by the remainder of the minutes elapsed since dtPreviousCloseTime, modulo
      /// Minutes. Example: close 09:00, dt 09:47:30, Minutes 15 gives 47.5 % 15 = 2.5, so the
      /// result is 09:45:00. When dt is before the close the remainder is negative and dt moves
      /// forward: 08:50 gives -10 % 15 = -10, so the result is 09:00. A Minutes of 0 returns dt
      /// unchanged rather than computing a remainder by zero.
      /// </summary>
      public static DateTime AlignTime(DateTime dt, double Minutes, DateTime dtPreviousCloseTime)
      {
         if (Minutes == 0) return dt;
         dt = dt.AddMinutes(-(dt - dtPreviousCloseTime).TotalMinutes % Minutes);
         return dt;
      }

      /// <summary>
      /// Lazy set difference that keeps the order and duplicates of list. exclude is enumerated
      /// again for each element of list, so the cost is the product of the two lengths.
      /// </summary>
      public static IEnumerable<T> Minus<T>(this IEnumerable<T> list, IEnumerable<T> exclude)
      {
         foreach (T rec in list)
         {
            bool exclude2 = false;
            foreach (T found in exclude)
               if (found.Equals(rec))
               {
                  exclude2 = true;
                  break;
               }

            if (exclude2 == false)
               yield return rec;
         }
      }

      /// <summary>
      /// count is checked before each yield, so 3 returns the first three elements and 0 or a
      /// negative count returns none. The source is still advanced once past the last returned
      /// element.
      /// </summary>
      public static IEnumerable<T> Head<T>(IEnumerable<T> list, int count)
      {
         foreach (T rec in list)
         {
            if (count-- < 1)
               yield break;

            yield return rec;
         }
      }

      /// <summary>
      /// Returns the first element, or defaultValue when list is empty; it never reads past the
      /// first element.
      /// </summary>
      public static T FirstOrDefault<T>(IEnumerable<T> list, T defaultValue)
      {
         foreach (T rec in list)
            return rec;
         return defaultValue;
      }

      /// <summary>
      /// Runs eagerly, unlike the other sequence helpers. The result comes from SortedList keys, so
      /// it is distinct and sorted by the default comparer, not in input order. A T the default
      /// comparer can't order, or a null element, makes the insert throw.
      /// </summary>
      public static IEnumerable<T> Unique<T>(IEnumerable<T> list)
      {
         SortedList<T, int> unique = new SortedList<T, int>();
         foreach (T rec in list)
            unique[rec] = 0;

         return unique.Keys;
      }

      public static IEnumerable<ColT> Converter<T, ColT>(IEnumerable<T> list, Converter<T, ColT> converter)
      {
         foreach (T rec in list)
            yield return converter(rec);
      }

      public static IEnumerable<T> Filter<T>(IEnumerable<T> list, Predicate<T> pred)
      {
         foreach (T rec in list)
            if (pred(rec))
               yield return rec;
      }

      /// <summary>
      /// Tries the shell association for url first, then starting IExplore.exe with the url as its
      /// argument. If both throw, it falls back to WebBrowserDialog.ViewLink.
      /// </summary>
      public static void OpenLink(string url)
      {
         try
         {
            Process.Start(new ProcessStartInfo
            {
               UseShellExecute = true,
               FileName = url
            });
         }
         catch
         {
            try
            {
               Process.Start(new ProcessStartInfo
                            {
                               UseShellExecute = true,
                               FileName = "IExplore.exe",
                               Arguments = url
                            });
            }
            catch
            {
               WebBrowserDialog.ViewLink(url);
            }
         }
      }

      /// <summary>
      /// Inserts a space when a capital follows a lowercase letter, and when the input switches
      /// between digits and non-digits. "MaxValue2Days" becomes "Max Value 2 Days". "HTTPServer" is
      /// unchanged, because no capital there follows a lowercase letter. bStart keeps a leading
      /// digit from getting a space before it.
      /// </summary>
      public static string ExpandCamelCasing(string src)
      {
         StringBuilder sb = new StringBuilder();

         bool bLower = false, bDigit = false, bStart = true;
         foreach (char c in src)
         {
            if (bLower && char.IsUpper(c) || !bStart && (bDigit ^ char.IsDigit(c)))
            {
               sb.Append(' ');
            }
            sb.Append(c);

            bLower = char.IsLower(c);
            bDigit = char.IsDigit(c);
            bStart = false;
         }

         return sb.ToString();
      }

      public static bool IsWinVistaOrHigher()
      {
         OperatingSystem OSInfo = Environment.OSVersion;
         return OSInfo.Platform == PlatformID.Win32NT && OSInfo.Version.Major >= 6;
      }

      /// <summary>
      /// Weighted average per channel: C1 counts Weight1 times and C2 once, divided by Weight1 + 1.
      /// Example: Weight1 3, C1.R 200, C2.R 0 gives 600 / 4 = 150. Alpha is always 255. Weight1
      /// must not be -1, which makes the divisor zero.
      /// </summary>
      public static Color MixColor(Color C1, Color C2, int Weight1)
      {
         int Weight2 = Weight1 + 1;
         return Color.FromArgb(255, (C1.R * Weight1 + C2.R) / Weight2, (C1.G * Weight1 + C2.G) / Weight2, (C1.B * Weight1 + C2.B) / Weight2);
      }

      /// <summary>
      /// Linear blend that gives C1 at Min and C2 at Max, and clamps to them outside that range.
      /// Example: Min 0, Max 10, Value 2.5, C1.R 200, C2.R 0 gives (200 * 7.5 + 0) / 10 = 150.
      /// Fractions are truncated by the int cast.
      /// </summary>
      public static Color MixColor(double Value, double Min, double Max, Color C1, Color C2)
      {
         if (Value < Min) return C1;
         if (Value > Max) return C2;
         double Delta = Max - Min, W2 = Max - Value, W1 = Value - Min;
         return Color.FromArgb(255, (int)((C1.R * W2 + C2.R * W1) / Delta), (int)((C1.G * W2 + C2.G * W1) / Delta), (int)((C1.B * W2 + C2.B * W1) / Delta));
      }

      /// <summary>
      /// Negates the wrapped comparer's result when inverse is true and otherwise passes it
      /// through, so one comparer serves both sort directions.
      /// </summary>
      public class InverseComparer<T> : IComparer<T>
      {
         private IComparer<T> m_Comparer;
         private int m_Inverse;

         public InverseComparer(IComparer<T> comparer, bool inverse)
         {
            m_Comparer = comparer;
            m_Inverse = inverse ? -1 : 1;
         }

         public int Compare(T x, T y)
         {
            return m_Inverse * m_Comparer.Compare(x, y);
         }
      }

      /// <summary>
      /// Consults m_Second only when m_First reports a tie. Nesting ChainComparers chains any
      /// number of sort keys.
      /// </summary>
      public class ChainComparer<T> : IComparer<T>
      {
         private IComparer<T> m_First;
         private IComparer<T> m_Second;

         public ChainComparer(IComparer<T> first, IComparer<T> second)
         {
            m_First = first;
            m_Second = second;
         }

         public int Compare(T x, T y)
         {
            int result = m_First.Compare(x, y);
            if (result == 0)
               result = m_Second.Compare(x, y);

            return result;
         }
      }

      /// <summary>
      /// Casts whatever GetData returns for typeof(T). Check IsDragged first, since a missing
      /// format can't be cast to a value type.
      /// </summary>
      public static T Dragged<T>(IDataObject data)
      {
         return (T)data.GetData(typeof(T));
      }

      public static bool IsDragged<T>(IDataObject data)
      {
         return data.GetDataPresent(typeof(T));
      }

      /// <summary>
      /// Uses an absolute tolerance of 1E-9, and treats two NaNs as equal.
      /// </summary>
      public static bool EqualDouble(double a, double b)
      {
         if (Double.IsNaN(a) && Double.IsNaN(b))
            return true;
         return EqualDouble(a, b, 1E-9);
      }

      public static bool EqualDouble(double a, double b, double tolerance)
      {
         if (Double.IsNaN(a) && Double.IsNaN(b))
            return true;
         // Written as !(diff >= tolerance) so that a NaN difference counts as equal: +Infinity
         // against +Infinity gives NaN, which passes. +Infinity against -Infinity gives Infinity,
         // which fails. A single NaN fails through the IsNaN comparison.
         return Double.IsNaN(a) == Double.IsNaN(b) && !(Math.Abs(a - b) >= tolerance);
      }

      /// <summary>
      /// Deep copy by serializing obj to a string and reading it back, using the serializer for
      /// obj's runtime type, not T. A null obj throws at GetType.
      /// </summary>
      public static T Clone<T>(T obj)
      {
         StringWriter writer = new StringWriter();
         Storage.Serializer.Get(obj.GetType()).Serialize(writer, obj);
         return (T)Storage.Serializer.Get(obj.GetType()).Deserialize(new StringReader(writer.ToString()));
      }

      #region Scroolbar visibility detection

      public static bool IsVerticalScroll(Control control)
      {
         return IsScrollVisible(control, OBJID_VSCROLL);
      }

      public static bool IsHorizontalScroll(Control control)
      {
         return IsScrollVisible(control, OBJID_HSCROLL);
      }

      /// <summary>
      /// cbSize must be set before the call. A zero return from GetScrollBarInfo is treated as not
      /// visible.
      /// </summary>
      private static bool IsScrollVisible(Control control, uint scroll)
      {
         SCROLLBARINFO pbi = new SCROLLBARINFO();
         pbi.cbSize = Marshal.SizeOf(pbi);
         if (GetScrollBarInfo(control.Handle, scroll, ref pbi) == 0)
            return false;
         // Element 0 describes the bar as a whole.
         return (pbi.rgstate[0] != (int)ControlStates.STATE_SYSTEM_INVISIBLE);
      }

      [DllImport("user32.dll", SetLastError = true)]
      private static extern int GetScrollBarInfo(IntPtr hWnd, uint idObject, ref SCROLLBARINFO psbi);

      /// <summary>
      /// Sequential layout with rgstate marshalled inline as exactly 6 ints, so Marshal.SizeOf
      /// gives the size that cbSize has to report.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      public struct SCROLLBARINFO
      {
         public int cbSize;
         // Specifies the size, in bytes, of the structure. The caller must set this to 
         // sizeof(SCROLLBARINFO).
         public Rectangle rcScrollBar; // This rectangle, in screen coordinates, 
         // specifies the bounding rectangle of the entire scroll bar, including the arrows.
         public int dxyLineButton; // The width or height, in pixels, of one arrow 
         // of the scroll bar. Therefore, the size of the rectangle occupied by an arrow 
         // is given by (dxyLineButton, dxyLineButton).
         public int xyThumbTop; // The position, in pixels, of the top or left of the 
         // scroll box (thumb).
         public int xyThumbBottom; // The position, in pixels, of the bottom or right of 
         // the scroll box (thumb).
         public int reserved; // This member is reserved for internal use.
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
         public int[] rgstate; // An array of scroll bar states. 
      }

      #endregion

      /// <summary>
      /// Shrinks r to the working area of the screen it is mostly on, then slides it inside.
      /// Example: area 0,0 1920x1040, r at X 1800 with width 400 gives X = max(0, min(1520, 1800))
      /// = 1520.
      /// </summary>
      public static Rectangle FitToScreen(Rectangle r)
      {
         Rectangle bounds = Screen.FromRectangle(r).WorkingArea;
         r.Width = Math.Min(r.Width, bounds.Width);
         r.Height = Math.Min(r.Height, bounds.Height);
         r.X = Math.Max(bounds.Left, Math.Min(bounds.Right - r.Width, r.Left));
         r.Y = Math.Max(bounds.Top, Math.Min(bounds.Bottom - r.Height, r.Top));
         return r;
      }

      /// <summary>
      /// Quotes only when the separator occurs in text, doubling inner quotes: a,"b" with ","
      /// becomes "a,""b""". Text with quotes but no separator is returned unquoted.
      /// </summary>
      public static string QuoteCSV(string text, string separator)
      {
         if (text.IndexOf(separator) > -1)
            text = "\"" + text.Replace("\"", "\"\"") + "\"";

         return text;
      }

      [DllImport("user32.dll")]
      private static extern ushort GetKeyState(int vKey);

      /// <summary>
      /// Divides until value / 1024 is no longer above 1024. So 5,000,000 gives "4882 Kb", while
      /// 1,000,000 stays "1000000 " with an empty unit. Int input never gets past "Mb":
      /// int.MaxValue gives "2047 Mb". Negative values are returned as they are.
      /// </summary>
      public static string BytesToString(int value)
      {
         string[] sizes = { "", "Kb", "Mb", "Gb", "Tb" };
         // Limit to Tb, cause int can't keep more then 2b and then MinValue

         int intValue = value / 1024;
         int iRetVal = 0;
         while (intValue > 1024)
         {
            value = value / 1024;
            intValue = value / 1024;
            iRetVal = iRetVal + 1;
         }

         return String.Format("{0} {1}", value, sizes[iRetVal]);
      }

      /// <summary>
      /// Prints message, then the message and stack trace of ex and of each inner exception in
      /// turn. The "Exception: " prefix appears once, before the first message. ex must not be
      /// null.
      /// </summary>
      public static void DumpException(Exception ex, string message)
      {
         Exception crawler = ex;
         Console.WriteLine(message);
         Console.Write("Exception: ");
         do
         {
            Console.WriteLine(crawler.Message);
            Console.WriteLine(crawler.StackTrace);
            crawler = crawler.InnerException;
         } while (crawler != null);
         Console.WriteLine();
      }

      /// <summary>
      /// Returns true for an empty collection and stops at the first item that fails.
      /// </summary>
      public static bool TrueForAll<T>(IEnumerable<T> collection, Predicate<T> isTrue)
      {
         foreach (T item in collection)
            if (!isTrue(item))
               return false;
         return true;
      }

      /// <summary>
      /// Casts each item to T, so an item of another type throws InvalidCastException.
      /// </summary>
      public static bool TrueForAll<T>(IEnumerable collection, Predicate<T> isTrue)
      {
         foreach (var item in collection)
            if (!isTrue((T)item))
               return false;
         return true;
      }

      /// <summary>
      /// The high bit 0x8000 of GetKeyState means the key was down as of the message the calling
      /// thread is handling, not its live hardware state.
      /// </summary>
      public static bool IsKeyPressed(Keys vKey)
      {
         return (GetKeyState((int)vKey) & 0x8000) != 0;
      }

      internal static bool IsEmpty<T>(IEnumerable<T> items)
      {
         foreach (T t in items)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Tries up to 10 writes and sleeps 100 ms after each IOException, about a second in all.
      /// Other exception types propagate at once.
      /// </summary>
      public static void SafeFileSave(string filename, string data)
      {
         for (int i = 0; i < 10; i++)
         {
            try
            {
               File.WriteAllText(filename, data);
            }
            catch (IOException)
            {
               System.Threading.Thread.Sleep(100);
               continue;
            }
            return;
         }
         // The last attempt is outside the catch, so its IOException reaches the caller.
         File.WriteAllText(filename, data); //need  default behavior if all above fails
      }

      /// <summary>
      /// On IOException with showConfirmationOnFail, it asks the user whether to save elsewhere and
      /// offers a SaveFileDialog preset to the same name. The chosen file is saved through this
      /// same overload, so repeated failures keep prompting until the user says No or cancels.
      /// Without the flag, the exception is rethrown.
      /// </summary>
      public static void SafeFileSave(string filename, string data, bool showConfirmationOnFail) 
      {
         try
         {
            Tools.SafeFileSave(filename, data);
         }
         catch (IOException ex)
         {
            if (showConfirmationOnFail)
            {
               if (MessageBox.Show(Resources.Localize("Error occured during saving the '{0}' file.\n\n{1} \n\nDo you want to save the file to another location?",
                   Path.GetFileName(filename), ex.Message), Resources.Localize("File saving error"),
                   MessageBoxButtons.YesNo) == DialogResult.Yes)
               {
                  SaveFileDialog dlg = new SaveFileDialog
                  {
                     FileName = filename
                  };

                  if (dlg.ShowDialog() == DialogResult.OK)
                  {
                     Tools.SafeFileSave(dlg.FileName, data, true);
                  }
               }
            }
            else
            {
               throw;
            }
         }
      }

      /// <summary>
      /// True only if T's interface list includes IComparable&lt;T&gt; or the non-generic
      /// IComparable. IComparable&lt;U&gt; for any other U doesn't count.
      /// </summary>
      internal static bool IsSortableType<T>()
      {
         return (Array.Find<Type>(typeof(T).GetInterfaces(),
             delegate(Type t) { return typeof(IComparable<T>) == t; }) != null ||
             Array.Find<Type>(typeof(T).GetInterfaces(),
             delegate(Type t) { return typeof(IComparable) == t; }) != null);
      }

      #region Shorten long paths

      /// <summary>
      /// Returns the <see cref="path"/> with the "middle" removed by
      /// replacing it with a triple-dot.
      /// </summary>
      /// <param name="path">The path to shorten.</param>
      /// <param name="maxLength">The maximum length of the path to return.</param>
      /// <returns></returns>
      public static string ShortenPath(string path, int maxLength = 64)
      {
         const string middlePath = "...";

         // Null, empty or already short paths are returned unchanged.
         if (string.IsNullOrEmpty(path) || path.Length <= maxLength)
         {
            return path;
         }

         int length = middlePath.Length;

         // With maxLength of 3 or less there is no room for any path text, so only the ellipsis is
         // returned.
         if (maxLength <= length)
         {
            return middlePath;
         }

         char separator = Path.DirectorySeparatorChar;
         var separatorString = separator.ToString(CultureInfo.CurrentUICulture);
         bool frontPath = true;
         string left = String.Empty, right = String.Empty;

         int leftCount = 0, rightCount = 0;
         // Alternates, taking whole segments from the front and from the back, until the next one
         // would push left + "..." + right past maxLength. Empty front segments, from leading
         // separators, don't switch sides. Example: "C:\a\bbbbbbbbbb\c\file.txt" with maxLength 20
         // takes "C:\", "\file.txt", "a\" and "\c", then stops at the long segment, giving
         // "C:\a\...\c\file.txt".
         string[] parts = path.Split(separator);
         foreach (string item in parts)
         {
            if (frontPath)
            {
               string leftItem = parts[leftCount] + separatorString;
               if (left.Length + right.Length + leftItem.Length + length > maxLength)
               {
                  break;
               }

               if (leftItem != separatorString)
               {
                  frontPath = false;
               }

               left += leftItem;
               leftCount++;
            }
            else
            {
               int index = parts.Length - rightCount - 1;
               string rightItem = separatorString + parts[index];
               if (left.Length + right.Length + rightItem.Length + length > maxLength)
               {
                  break;
               }

               if (rightItem != separatorString)
               {
                  frontPath = true;
               }

               right = rightItem + right;
               rightCount++;
            }
         }

         // When no tail segment fit, the last segment is cut from its start to fill the space
         // left. With left "C:\", maxLength 10 and "verylongname.txt", start is 16 + 3 + 3 - 10 =
         // 12, giving "C:\....txt".
         if (right == String.Empty)
         {
            right = parts[parts.Length - 1];
            int start = Math.Max(0, right.Length + length + left.Length - maxLength);
            right = right.Substring(start, right.Length - start);
         }

         return left + middlePath + right;
      }
      #endregion

      #region STA COM calls
      /// <summary>
      /// Hosts the common dialog in an invisible, zero-size, borderless DialogBase shown modally.
      /// Its Load handler runs the dialog and copies the result into the host's DialogResult, which
      /// closes the host, so form.ShowDialog returns the common dialog's answer. A null dialog
      /// returns DialogResult.None.
      /// </summary>
      public static DialogResult ShowDialogOnTop(CommonDialog dialog)
      {
         if (dialog == null)
            return DialogResult.None;

         using (DialogBase form = new DialogBase())
         {
            form.Visible = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Size = Size.Empty;
            form.EnsureTopMost = true; // there's no way to do it in another way
            form.Load += delegate(object s, EventArgs ev)
            {
               ((Form) s).DialogResult = dialog.ShowDialog();
            };
            return form.ShowDialog();
         }
      }
      #endregion

      #region .NET corruption verification

      /// <summary>
      /// The serializer s is never read. Constructing it for TestSerializers is the check itself:
      /// an InvalidOperationException there leads to a message box and false.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
      public static bool VerifyDotNetCorrupted()
      {
         try
         {
            XmlSerializer s = new XmlSerializer(typeof(TestSerializers));
            return true;
         }
         catch (InvalidOperationException)
         {
            MessageBox.Show("Windows cannot run application, Microsoft .NET installation may be corrupt. Additionally, anti-virus or security software may have interfered with .NET installation", "Error");
            return false;
         }
      }

      #endregion

      #region Font helpers

      /// <summary>
      /// Keeps the prototype's family and unit. If the Font constructor throws ArgumentException,
      /// it uses the system default font with newStyle when that family supports the style, and the
      /// plain system default font when it doesn't.
      /// </summary>
      public static Font CreateNewFont(Font prototype, FontStyle newStyle)
      {
         return CreateNewFont(prototype, prototype.Size, newStyle);
      }

      public static Font CreateNewFont(Font prototype, float emSize, FontStyle newStyle)
      {
         try
         {
            return new Font(prototype.FontFamily, emSize, newStyle, prototype.Unit);
         }
         catch (ArgumentException)
         {
            var systemFont = SystemFonts.DefaultFont;
            return systemFont.FontFamily.IsStyleAvailable(newStyle) ? new Font(systemFont, newStyle) : systemFont;
         }
      }

      #endregion
   }
}
