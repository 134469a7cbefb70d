/*
 * Defines the ID, Name and Online columns that EventSubjects uses for desk connection events.
 */
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Alerts
{
    public class UserView : ExtView<User>
    {
        public UserView()
        {
            AddColumns(new Column<int>("ID"), new Column<string>("Name"), new Column<bool>("Online"));
        }
    }
}
