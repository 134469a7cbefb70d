/*
 * Edits an order's start and end times with two time pickers inside a group box, and copies them
 * to and from order drafts. The group box is disabled for the order types in
 * DisableTimesOrderTypes. While it is disabled, every fill method writes Version.MinimumStart and
 * Version.MaximumEnd instead of the picker values. A change to the start picker raises the end
 * picker's minimum to the new start, so the end cannot be set earlier than the start.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Controls
{
    public partial class OrderTimeEditor : UserControl
    {
        private bool _showTitlesInLine;
    
        public OrderTimeEditor()
        {
            InitializeComponent();
            ShowTitlesInLine = false;
            ShowStartDate = true;
            tpStart.MaximumTimeSliding = true;
            // Caps the start at the Saturday of the following week, at the current time of day
            // minus one millisecond; e.g. on a Wednesday (3) this adds 10 days, and on a Sunday
            // (0) it adds 13.
            tpStart.MaximumTime = DateTime.Now.AddDays(13 - (int)DateTime.Now.DayOfWeek).AddMilliseconds(-1);
        }

        public bool ShowEndDate
        {
            get { return tpEnd.ShowDate; }
            set { tpEnd.ShowDate = value; }
        }

        public bool ShowStartDate
        {
            get { return tpStart.ShowDate; }
            set { tpStart.ShowDate = value; }
        }

        public bool ShowTitlesInLine
        {
            get { return _showTitlesInLine; }
            set
            {
                _showTitlesInLine = value;
                // Positions are computed from the group box size at the moment the property is
                // set; e.g. a height of 80 gives middle 40. The stacked layout then puts the start
                // label at y 8, its picker at y 23, the end label at y 46 and the end picker at y
                // 60.
                int middle = groupBox.Height / 2;
                if (_showTitlesInLine)
                {
                    lbStart.Location = new Point(7, middle - 16);
                    lbEnd.Location = new Point(13, middle + 8);
                    tpStart.Bounds = new Rectangle(lbStart.Right - 1, middle - 18, groupBox.Width - lbStart.Right - 5, tpStart.Height);
                    tpEnd.Bounds = new Rectangle(lbStart.Right - 1, middle + 6, groupBox.Width - lbEnd.Right - 5, tpStart.Height);
                }
                else
                {
                    lbStart.Location = new Point(7, middle - 32);
                    lbEnd.Location = new Point(7, middle + 6);
                    tpStart.Bounds = new Rectangle(10, middle - 17, groupBox.Width - 16, 20);
                    tpEnd.Bounds = new Rectangle(10, middle + 20, groupBox.Width - 16, 20);
                }
            }
        }

        public void FillOrder(OrderDraft draft)
        {
            draft.Start = groupBox.Enabled ? tpStart.UTCValue : Version.MinimumStart;
            draft.End = groupBox.Enabled ? tpEnd.UTCValue : Version.MaximumEnd;
        }

        public void InitEditor(OrderDraft draft)
        {
            // The minimum is set before the value. The end minimum is read from the start picker's
            // local Value only after both values are set.
            tpStart.MinimumTime = DateTime.Now;
            tpStart.UTCValue = draft.Start;
            tpEnd.UTCValue = draft.End;
            tpEnd.MinimumTime = tpStart.Value;
            UpdateEnableState(draft.Type);
        }

        public void UpdateEnableState(OrderType orderType)
        {
            bool oldEnabled = groupBox.Enabled;
            groupBox.Enabled = Array.IndexOf(DisableTimesOrderTypes, orderType) == -1;
            // The pickers are reset to the full range only when the state changes from disabled to
            // enabled. That reset also replaces any values that InitEditor or FillTicket set just
            // before.
            if (oldEnabled != groupBox.Enabled && groupBox.Enabled)
            {
                tpStart.UTCValue = Version.MinimumStart;
                tpEnd.UTCValue = Version.MaximumEnd;
            }
        }

        void tpStart_OnValueChanged()
        {
            tpEnd.MinimumTime = tpStart.Value;
        }

        public void Clear()
        {
            tpStart.Value = Version.MinimumStart;
            tpEnd.Value = Version.MaximumEnd;
        }

        internal void GetRelatedOrderTime(out DateTime relatedStart, out DateTime relatedEnd)
        {
            relatedStart = tpStart.RelatedValue;
            relatedEnd = tpEnd.RelatedValue;
        }

        internal void SetRelatedOrderTime(DateTime relatedStart, DateTime relatedEnd)
        {
            // A DateTime.MinValue argument means no value, so that picker keeps its current
            // related time.
            if (relatedStart > DateTime.MinValue)
                tpStart.RelatedValue = relatedStart;
            if (relatedEnd > DateTime.MinValue)
                tpEnd.RelatedValue = relatedEnd;
        }

        public void FillDraft(OrderDraftSerializable draft)
        {
            // Related and UTC values are written separately, and the same enabled check applies to
            // both pairs.
            draft.RelatedStart = groupBox.Enabled ? tpStart.RelatedValue : Version.MinimumStart;
            draft.RelatedEnd = groupBox.Enabled ? tpEnd.RelatedValue : Version.MaximumEnd;
            draft.Start = groupBox.Enabled ? tpStart.UTCValue : Version.MinimumStart;
            draft.End = groupBox.Enabled ? tpEnd.UTCValue : Version.MaximumEnd;
        }

        public void FillTicket(OrderDraftSerializable draft)
        {
            tpStart.RelatedValue = draft.RelatedStart;
            tpEnd.RelatedValue = draft.RelatedEnd;
            UpdateEnableState(draft.Type);
            tpStart.ShowDate = true;
            tpEnd.ShowDate = draft.Flags == OrderFlags.GTD;
        }
    }
}
