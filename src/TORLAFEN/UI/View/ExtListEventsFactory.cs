using System;

namespace TORLAFEN.UI.View
{
  /// <summary>
  /// Makes the change notifier of a list: Regular raises each change at once, Default batches
  /// them onto the UI thread.
  /// </summary>
  public class ExtListEventsFactory<T>
  {
    public static readonly ExtListEventsFactory<T> RegularEventsFactory =
      new ExtListEventsFactory<T>(owner => new ExtListEvents<T>(owner));
    public static readonly ExtListEventsFactory<T> DefaultFactory =
      new ExtListEventsFactory<T>(owner => new OptimizedExtListEvents<T>(owner));

    private readonly Func<BaseExtList<T>, ExtListEvents<T>> _create;

    private ExtListEventsFactory(Func<BaseExtList<T>, ExtListEvents<T>> create) {
      _create = create;
    }

    public ExtListEvents<T> Create(BaseExtList<T> owner) {
      return _create(owner);
    }
  }
}
