/*
 * Scoped counting: Use increments the counter and Dispose decrements it, so a using block keeps it
 * raised while the block runs; a null counter makes both steps do nothing.
 */
using System;
using TORLAFEN.Data;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
  internal sealed class CounterUpdater : IDisposable
  {
    private readonly InterlockedCounter _counter;
    private CounterUpdater(InterlockedCounter counter)
    {
      if (null != counter)
      {
        _counter = counter;
        _counter.Increment();
      }
    }

    public static IDisposable Use(InterlockedCounter counter)
    {
      return new CounterUpdater(counter);
    }
    public void Dispose()
    {
      if (null != _counter)
        _counter.Decrement();
    }
  }
}
