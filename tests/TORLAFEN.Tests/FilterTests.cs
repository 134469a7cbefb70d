/*
 * Checks the filtering library's conditions and fields and the program's parsing of typed filter
 * text. The first test builds typed conditions from a field provider and a field wrapper, asks
 * each for its filter and tests items against it. The second parses filter text against an ExtView
 * whose Parent column leads into a nested view, and the third computes derived fields. Item is the
 * plain record all three tests filter, and the static wrappers are shared between them.
 */
using System;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Fields;
using Xunit;

namespace TORLAFEN.Tests
{
	public class FilterTests
	{
		public class Item
		{
			public double Price { get; set; }
			public double Qty { get; set; }
			public int Lots { get; set; }
			public long Volume { get; set; }
			public string Name { get; set; }
			public DateTime Time { get; set; }
			public Item Parent { get; set; }
		}

		static readonly FieldWrapper<Item, double> Price = new FieldWrapper<Item, double>("Price", x => x.Price);
		static readonly FieldWrapper<Item, int> Lots = new FieldWrapper<Item, int>("Lots", x => x.Lots);
		static readonly FieldWrapper<Item, string> Name = new FieldWrapper<Item, string>("Name", x => x.Name);
		static readonly FieldWrapper<Item, DateTime> Time = new FieldWrapper<Item, DateTime>("Time", x => x.Time);
		/// <summary>
		/// The provider holds the price, name and time wrappers; the Lots condition below is built
		/// with this same provider although its own field is not among them.
		/// </summary>
		static readonly FieldProvider<Item> Provider = new FieldProvider<Item>(new IFieldWrapper<Item>[] { Price, Name, Time });

		[Fact]
		public void ConditionsAcceptAndRejectTheRightItems()
		{
			// The operation is given as a number and a flag; with "10" on the right, a price of 15
			// passes and 5 fails, so here it keeps values above the right side.
			var numerical = new NumericalCondition<Item, double>(Provider, Price) { Operation = new NumericalCondition<Item, double>.NumericalOperation(1, false), RightExpression = "10" };
			var numericalFilter = numerical.GetFilter();
			Assert.True(numericalFilter.Test(new Item { Price = 15 }));
			Assert.False(numericalFilter.Test(new Item { Price = 5 }));

			// The filter editor writes its number with two decimals, also for a whole-number column.
			var lots = new NumericalCondition<Item, int>(Provider, Lots) { Operation = new NumericalCondition<Item, int>.NumericalOperation(1, false), RightExpression = "10.00" };
			// "10.00" must still read as ten for an int field: 15 lots pass and 5 fail.
			var lotsFilter = lots.GetFilter();
			Assert.True(lotsFilter.Test(new Item { Lots = 15 }));
			Assert.False(lotsFilter.Test(new Item { Lots = 5 }));

			// Contains compares text: "ESM5" holds "ES", "NQM5" does not.
			var text = new StringCondition<Item, string>(Provider, Name) { Operation = new StringCondition<Item, string>.Contains(), RightExpression = "ES" };
			var textFilter = text.GetFilter();
			Assert.True(textFilter.Test(new Item { Name = "ESM5" }));
			Assert.False(textFilter.Test(new Item { Name = "NQM5" }));

			// Less against a date written as text: the day before passes, the day after fails.
			var date = new DateTimeCondition<Item>(Provider, Time) { Operation = new DateTimeCondition<Item>.Less(), RightExpression = "2024-01-02" };
			var dateFilter = date.GetFilter();
			Assert.True(dateFilter.Test(new Item { Time = new DateTime(2024, 1, 1) }));
			Assert.False(dateFilter.Test(new Item { Time = new DateTime(2024, 1, 3) }));
		}

		[Fact]
		public void TypedFilterTextIsParsedAgainstTheViewsColumns()
		{
			// ThisColumn stands for the item itself; the parent view adds only a Price column.
			var parent = new TORLAFEN.UI.View.ExtView<Item>(new TORLAFEN.UI.View.ThisColumn<Item>(),
				TORLAFEN.UI.View.ExtView<Item>.NewColumn<double>("Price", x => x.Price));
			var view = new TORLAFEN.UI.View.ExtView<Item>(new TORLAFEN.UI.View.ThisColumn<Item>(),
				TORLAFEN.UI.View.ExtView<Item>.NewColumn<string>("Name", x => x.Name));
			// AddView makes the parent view's columns reachable from an item through its Parent
			// property, which is how "Price" in the text below reaches Parent.Price.
			view.AddView(new TORLAFEN.UI.View.ExtView<Item>.Column<Item>("Parent", x => x.Parent), parent);

			// A value with "and" inside a word, and a column typed by its short title ("Price" of "Parent.Price").
			var filter = new TORLAFEN.UI.View.FilterDescription<Item>("Name = Standard AND Price > 10", view, null, null).CreateFilter();
			// Both sides of AND must hold: each of the three items below changes one side only.
			Assert.True(filter.Test(new Item { Name = "Standard", Parent = new Item { Price = 15 } }));
			Assert.False(filter.Test(new Item { Name = "Standard", Parent = new Item { Price = 5 } }));
			Assert.False(filter.Test(new Item { Name = "Brand", Parent = new Item { Price = 15 } }));

			// A long column compares as a number, not as text ("10" sorts before "9").
			view.AddColumns(TORLAFEN.UI.View.ExtView<Item>.NewColumn<long>("Volume", x => x.Volume));
			// With 10 against 9 a text comparison would fail, since "10" sorts before "9"; the
			// number comparison passes 10 and rejects 8.
			var volume = new TORLAFEN.UI.View.FilterDescription<Item>("Volume > 9", view, null, null).CreateFilter();
			Assert.True(volume.Test(new Item { Volume = 10 }));
			Assert.False(volume.Test(new Item { Volume = 8 }));

			// ">=" is an operation of its own, not ">" with "= 10" to compare with.
			var notLess = new TORLAFEN.UI.View.FilterDescription<Item>("Price >= 10", parent, null, null).CreateFilter();
			Assert.True(notLess.Test(new Item { Price = 10 }));
			Assert.False(notLess.Test(new Item { Price = 5 }));
		}

		[Fact]
		public void ArithmeticAndCompositeFieldsComputeTheirValue()
		{
			// Mult of the price wrapper and a delegate field for the quantity: 2.5 times 12 gives
			// 30.
			var notional = new ArithmeticField<Item, double>(Price, ArithmeticOperation.Mult, new DelegateField<Item, double>(x => x.Qty));
			Assert.Equal(30.0, notional.Get(new Item { Price = 2.5, Qty = 12 }));

			// The composite reads Parent first and then the price wrapper on it, so the parent's 7
			// comes back.
			var parentPrice = new CompositeField<Item, Item, double>(new DelegateField<Item, Item>(x => x.Parent), Price);
			Assert.Equal(7.0, parentPrice.Get(new Item { Parent = new Item { Price = 7 } }));
		}
	}
}
