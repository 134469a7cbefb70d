using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.Test;
using Xunit;

namespace TORLAFEN.Tests
{
	/// <summary>
	/// A lookup box's drop-down list closes when closing it moves the focus off the box (as under Mono when
	/// the list held it): the box's lost focus asks to close the list once more, while it is being closed.
	/// </summary>
	public class LookupTextBoxTests
	{
		class Provider : ILookupProvider<TestObj>
		{
			public Action<IEnumerable<TestObj>> Callback;
			public void SetLookupCallback(Action<IEnumerable<TestObj>> callback) { Callback = callback; }
			public void RequireLookup(string searchText) { }
			public void StopRequireLookup() { }
		}

		[Fact]
		public void TheDropDownClosesWhenClosingItMovesTheFocus()
		{
			using (var form = new Form())
			{
				var provider = new Provider();
				var box = new LookupTextBox<TestObj, LookupSymbolListTest, LookupSymbolDropDownViewTest>(provider);
				var other = new TextBox { Top = 40 };
				form.Controls.Add(box);
				form.Controls.Add(other);
				form.Show();
				box.Focus();
				provider.Callback(new[] { new TestObj { MyProperty2 = "ESH6" } });
				Application.DoEvents();
				Form dropDown = Application.OpenForms.Cast<Form>().Single(f => f.TopMost && f != form);
				dropDown.FormClosing += (s, e) => other.Focus();
				// A result with nothing found closes the list.
				provider.Callback(new TestObj[0]);
				Application.DoEvents();
				Assert.False(box.IsDroppedDown);
				Assert.True(dropDown.IsDisposed);
			}
		}
	}
}
