/*
 * Sends list-change notifications to the BaseExtList that owns them.
 */
namespace TORLAFEN.UI.View
{
  public class ExtListEvents<T>
  {
    protected readonly BaseExtList<T> Owner;
    public ExtListEvents(BaseExtList<T> owner)
    {
      Owner = owner;
    }

    internal virtual void RaiseListChanged(ListEventAction<T> args)
    {
      Owner.DoRaiseListChanged(args);
    }
  }
}
