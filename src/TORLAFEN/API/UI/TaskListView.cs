/*
 * Ties the list view to Task, TaskList and TaskView.
 */
using System.Windows.Forms;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class TaskListView : ExtListView<Task, TaskList, TaskView>
    {
    }
}
