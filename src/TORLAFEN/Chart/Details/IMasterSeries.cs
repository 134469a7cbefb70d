/*
 * Internal contracts between a master series and dependent series. The master series supplies
 * index points and timestamps by position or by time, and dependent series align to it over a
 * range.
 */
using System;

namespace TORLAFEN.Chart.Details
{
    internal interface IMasterSeries
    {
        IndexPoint GetIndex(int index);
        DateTime GetTimestamp(int index);
        int Count { get; }
        IndexPoint GetIndex(DateTime dt, bool exact, bool open_time);
        event SeriesChangedDelegate SeriesChanged;
        int LastVisible { get; }
    }

    internal interface IDependedSeries
    {
        void Align(IMasterSeries MasterSeries, int from, int count, bool replace_index);
    }
}
