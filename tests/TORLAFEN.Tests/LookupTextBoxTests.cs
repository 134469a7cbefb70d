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

		/// <summary>A lookup box and another box on the form; the box has the focus and its list shows ESH6.</summary>
		static LookupTextBox<TestObj, LookupSymbolListTest, LookupSymbolDropDownViewTest> OpenWithOneResult(Form form, Provider provider, TextBox other)
		{
			var box = new LookupTextBox<TestObj, LookupSymbolListTest, LookupSymbolDropDownViewTest>(provider);
			form.Controls.Add(box);
			form.Controls.Add(other);
			form.Show();
			box.Focus();
			provider.Callback(new[] { new TestObj { MyProperty2 = "ESH6" } });
			Application.DoEvents();
			return box;
		}

		[Fact]
		public void TheDropDownClosesWhenClosingItMovesTheFocus()
		{
			using (var form = new Form())
			{
				var provider = new Provider();
				var other = new TextBox { Top = 40 };
				var box = OpenWithOneResult(form, provider, other);
				Form dropDown = Application.OpenForms.Cast<Form>().Single(f => f.TopMost && f != form);
				dropDown.FormClosing += (s, e) => other.Focus();
				// A result with nothing found closes the list.
				provider.Callback(new TestObj[0]);
				Application.DoEvents();
				Assert.False(box.IsDroppedDown);
				Assert.True(dropDown.IsDisposed);
			}
		}

		/// <summary>
		/// Tab while the list is open takes the pick and moves the focus to the next control, once: where
		/// the key cannot be posted on to the parent (Mono), the box itself moves the focus.
		/// </summary>
		[Fact]
		public void TabWithTheListOpenTakesThePickAndMovesTheFocusOn()
		{
			using (var form = new Form())
			{
				var provider = new Provider();
				var other = new TextBox { Top = 40 };
				var box = OpenWithOneResult(form, provider, other);
				Assert.True(box.IsDroppedDown);
				// Tab as the message loop hands it on: first to the message filters, then to the box.
				var tab = Message.Create(box.Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero);
				if (!Application.FilterMessage(ref tab))
					box.PreProcessMessage(ref tab);
				Application.DoEvents();
				Assert.False(box.IsDroppedDown);
				Assert.Equal("ESH6", box.Text);
				Assert.Same(other, form.ActiveControl);
			}
		}
	}
}
