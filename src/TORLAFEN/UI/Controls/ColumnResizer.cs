using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.Utils;

namespace TORLAFEN.UI.Controls
{
	/// <summary>
	/// Helper for <see cref="ExtListView&lt;T, ListT&gt;"/> to resize ColumnHeaders.
	/// </summary>
	internal class ColumnResizer
	{
		/// <summary>
		/// Gets the singletone instance.
		/// </summary>
		/// <value>The instance.</value>
		public static ColumnResizer Instance = new ColumnResizer();

		/// <summary>
		/// Smallest width a measured text counts as, before the extra space is added.
		/// </summary>
		public const int EmptyColumnWidth = 18;
		private readonly ThreadedQueue<Request> Queue;
		private const int MaxCapacity = 100000;

		/// <summary>
		/// Prevents a default instance of the <see cref="ColumnResizer"/> class from being created.
		/// </summary>
		private ColumnResizer()
		{
			// A single background thread measures requests in the order they arrive.
			Queue = new ThreadedQueue<Request>(Measure, null, "ColumnResizer");
			// As a background thread, it does not keep the process alive on exit.
			Queue.IsBackground = true;
			Queue.Start();
		}

		/// <summary>
		/// Measures the specified request.
		/// </summary>
		/// <param name="request">The request.</param>
		private void Measure(Request request)
		{
			request.Calculate();
		}

		/// <summary>
		/// Enqueues the specified column measure request.
		/// </summary>
		/// <param name="columnMeasureRequest">The column measure request.</param>
		internal void Enqueue(Request columnMeasureRequest)
		{
			// Once 100000 requests are pending, new ones are dropped without notice.
			if (Queue.Count < MaxCapacity)
			{
				Queue.Enqueue(columnMeasureRequest);
			}
		}

		/// <summary>
		/// Contains sortedlist with cached calculated columen widthes.
		/// </summary>
		public class ColumnWidthHolder
		{
			/// <summary>
			/// Read when a column has no cached width yet. It decides whether the measuring starts
			/// from zero or from the column's old width.
			/// </summary>
			private readonly TORLAFEN.Utils.Func<bool> AllowColumnAutoShrink;
			/// <summary>
			/// Maps column index to the widest width measured since the last Flush. It is locked
			/// because requests update it on the background thread.
			/// </summary>
			private readonly SortedList<int, int> WidthCache = new SortedList<int, int>();

			/// <summary>
			/// Initializes a new instance of the <see cref="ColumnResizer.ColumnWidthHolder"/> class.
			/// </summary>
			/// <param name="AllowColumnAutoShrink">The allow column auto shrink.</param>
			public ColumnWidthHolder(TORLAFEN.Utils.Func<bool> AllowColumnAutoShrink)
			{
				this.AllowColumnAutoShrink = AllowColumnAutoShrink;
			}

			/// <summary>
			/// Updates the specified columnIndex.
			/// </summary>
			/// <param name="ColumnIndex">Index of the column.</param>
			/// <param name="OldWidth">The old width.</param>
			/// <param name="Width">The width.</param>
			internal void Update(int ColumnIndex, int OldWidth, int Width)
			{
				lock (WidthCache)
				{
					int w;
					if (!WidthCache.TryGetValue(ColumnIndex, out w))
					{
						// With auto-shrink the first measure always counts. Without it, only
						// widths above the old width count. For example, with an old width 120 and
						// a measure of 90, nothing is stored.
						w = AllowColumnAutoShrink() ? 0 : OldWidth;
					}
					// Only growth is kept, so the cache holds the largest text width per column.
					if (w < Width)
						WidthCache[ColumnIndex] = Width;
				}
			}

			/// <summary>
			/// Clears the internal cache and gets the current dictionary.
			/// </summary>
			internal SortedList<int, int> Flush()
			{
				lock (WidthCache)
				{
					// Null means nothing changed, so callers can skip resizing.
					if (WidthCache.Count == 0)
						return null;
					// A copy is returned, so the caller reads it outside the lock while measuring
					// goes on.
					SortedList<int, int> l = new SortedList<int, int>(WidthCache);
					WidthCache.Clear();
					return l;
				}
			}
		}

		/// <summary>
		/// Column measure request
		/// </summary>
		public class Request
		{
			/// <summary>
			/// The holder
			/// </summary>
			private readonly ColumnWidthHolder Holder;
			/// <summary>
			/// Index of the column.
			/// </summary>
			private readonly int ColumnIndex;
			/// <summary>
			/// The text
			/// </summary>
			private readonly string Text;
			/// <summary>
			/// The additional space
			/// </summary>
			private readonly int AdditionalSpace;
			/// <summary>
			/// The font
			/// </summary>
			private readonly Font Font;
			/// <summary>
			/// The old width
			/// </summary>
			private readonly int OldWidth;

			/// <summary>
			/// Initializes a new instance of the <see cref="ColumnResizer.Request"/> class.
			/// </summary>
			/// <param name="Holder">The holder.</param>
			/// <param name="ColumnIndex">Index of the column.</param>
			/// <param name="Text">The text.</param>
			/// <param name="AdditionalSpace">The additional space.</param>
			/// <param name="Font">The font.</param>
			/// <param name="OldWidth">The old width.</param>
			public Request(ColumnWidthHolder Holder, int ColumnIndex, string Text, int AdditionalSpace, Font Font, int OldWidth)
			{
                // A negative index would create a bogus key in the width cache.
                if (ColumnIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("ColumnIndex");
                }
				this.Holder = Holder;
				this.ColumnIndex = ColumnIndex;
				this.Text = Text;
				this.AdditionalSpace = AdditionalSpace;
				this.Font = Font;
				this.OldWidth = OldWidth;
			}

			/// <summary>
			/// Gets the width.
			/// </summary>
			/// <value>The width.</value>
			private int Width
			{
				get
				{
					// NoPrefix keeps '&' measured as a literal character instead of a mnemonic
					// marker.
					Size txtSize = TextRenderer.MeasureText(Text, Font, new Size(), TextFormatFlags.NoPrefix);
					// Example: text measuring 10 px with 8 px of extra space gives max(10, 18) + 8
					// = 26.
					return Math.Max(txtSize.Width, EmptyColumnWidth) + AdditionalSpace;
				}
			}

			/// <summary>
			/// Calculates this instance.
			/// </summary>
			public void Calculate()
			{
				// Runs on the resizer thread. The width getter is what does the text measuring.
				Holder.Update(ColumnIndex, OldWidth, Width);
			}

		}
	}
}
