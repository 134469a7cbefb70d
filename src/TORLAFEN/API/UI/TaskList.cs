/*
 * Binds the generic extended list to Task items.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class TaskList : ExtList<Task>
    {

    }
}
