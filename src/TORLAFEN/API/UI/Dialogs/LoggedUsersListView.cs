/*
 * Lists logged-in clients in a view with application name, login time and host columns, and orders
 * the rows through a nested comparer given to the column style.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

using TORLAFEN.UI;
using TORLAFEN.UI.View;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Conditions;

namespace TORLAFEN.API.UI.Dialogs
{
	public class LoggedUsersListView : ExtListView<LoggedUserClient, BaseExtList<LoggedUserClient>, LoggedUsersExtView>
	{
		public LoggedUsersListView()
			 : base()
		{
		}
	}

	public class LoggedUsersExtView : ExtView<LoggedUserClient>
	{
		public LoggedUsersExtView()
			: base(new ColumnStyle<LoggedUserClient>(new Comparer()))
		{
			this.AddColumns(
				new Column<string>("Application Name", "ApplicationName"),
				new Column<DateTime>("Login Time", new UTCTodaysTimeFormatter(), "LoginTime"),
				new Column<string>("Host"));
		}

		private class Comparer :IComparer<LoggedUserClient>
		{
			#region IComparer<LoggedUserClient> Members

			/// <summary>
			/// Sorts by login time, earlier first. Only when two times are equal does the
			/// application name break the tie, so rows with the same time and name compare as
			/// equal.
			/// </summary>
			public int Compare( LoggedUserClient x, LoggedUserClient y )
			{
				int cmp = x.LoginTime.CompareTo( y.LoginTime );
				if ( cmp != 0 )
					return cmp;
				return x.ApplicationName.CompareTo( y.ApplicationName );
			}

			#endregion
		}
	}
}
