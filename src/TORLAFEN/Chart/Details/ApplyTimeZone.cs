/*
 * Internal delegate type that takes one DateTime and returns a DateTime.
 */
using System;

namespace TORLAFEN.Chart.Details
{
    internal delegate DateTime ApplyTimeZone(DateTime dt);
}
