/*
 * Paints tasks that are no longer relevant gray and leaves all others to the base colorer.
 */
using System.Drawing;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class TaskColorer : Colorer<Task>
    {
        public override Color Get(Task item)
        {
            if (!item.IsRelevant)
                return Color.Gray;

            return base.Get(item);
        }
    }
}
