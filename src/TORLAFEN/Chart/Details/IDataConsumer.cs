/*
 * Contract for a component, identified by ConsumerID, that receives bar history changes and
 * reports its current timeframe.
 */
using System;

namespace TORLAFEN.Chart.Details
{
    public interface IDataConsumer
    {
        int ConsumerID { get; }
        Timeframe CurrentTimeframe { get; }
        void HistoryChanged(BarList NewBars, DataChangedMode Mode, ref bool Processed);
        event EventHandler TimeframeChanged;
    }
}
