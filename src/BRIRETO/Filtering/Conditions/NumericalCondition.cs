/*
 * Builds comparison filters for numeric fields. The right-hand text is either a number, which
 * becomes a constant, or an expression of field names and numbers joined by brace-wrapped operator
 * names such as {Add}, which is folded into arithmetic fields. Each operation carries a sign and a
 * negate flag that the comparer filter receives unchanged. The same token split serves both filter
 * building and the readable text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using TORLAFEN;

namespace BRIRETO.Filtering.Conditions
{
	public class NumericalCondition<T, TNumeric> : Condition<T, TNumeric>
	{
		public class NumericalOperation : Operation
		{
			public readonly int Sign;
			public readonly bool Negate;

			static readonly string[] signs=new[] {"<", "=", ">", ">=", "!=", "<="};
			static readonly string[] names=new[] {"Less", "Equal", "Greater", "NotLess", "NotEqual", "NotGreater"};

			public NumericalOperation(int sign, bool negate)
			{
				Sign=sign;
				Negate=negate;
			}

			/// <summary>
			/// Sign -1, 0 or 1 plus 1 picks one of the first three entries, and negation adds 3:
			/// Sign 1 with Negate gives index 5, "&lt;=" / NotGreater.
			/// </summary>
			public override string Text { get {return signs[Sign+1+(Negate? 3: 0)];}}
			public override string Name { get {return names[Sign+1+(Negate? 3: 0)];}}
		}

		public override string RightExpression { get; set; } = string.Empty;

		public NumericalCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TNumeric> field): base(fieldProvider, field) {}

		protected override Filter<T> CreateFilter(Field<T, TNumeric> left)
		{
			// Any other operation type, or none, yields no filter.
			var op=Operation as NumericalOperation;
			if(op==null)
				return null;

			TNumeric right;
			// A plain number skips the expression parser; otherwise the text is compiled, which
			// also covers a lone field name.
			if(TryParse(RightExpression, out right))
			{
				return new FieldComparerFilter<T, TNumeric>(left, new ConstantField<T, TNumeric>(right), op.Sign, op.Negate);
			}
			var rightField=CompileExpression();
			return new FieldComparerFilter<T, TNumeric>(left, rightField, op.Sign, op.Negate);
		}
		protected Field<T, TNumeric> GetField(string fieldName)
		{
			TNumeric constantValue;
			if(TryParse(fieldName, out constantValue))
				return new ConstantField<T, TNumeric>(constantValue);
			return GetField<TNumeric>(fieldName);
		}
		private Field<T, TNumeric> CompileExpression()
		{
			var tokens=ParseExpression(RightExpression);
			var current=GetField(tokens[0]);
			// Tokens alternate operand, operator, operand and fold strictly left to right, so
			// a{Add}b{Mult}2 becomes (a+b)*2.
			for(int i=1; i<tokens.Count; i+=2)
			{
				var op=Enum<ArithmeticOperation>.Parse(tokens[i]);
				var nextField=GetField(tokens[i+1]);
				current=new ArithmeticField<T, TNumeric>(current, op, nextField);
			}
			return current;
		}
		public static List<string> ParseExpression(string expression)
		{
			var items=new List<string> {expression};
			// Each operator pass splits every current token, so "a{Mult}2{Add}b" becomes
			// [a{Mult}2, Add, b] and then [a, Mult, 2, Add, b].
			foreach(var op in Enum<ArithmeticOperation>.GetValues())
				ParseExpression(items, op);
			return items;
		}
		private static void ParseExpression(IList<string> items, ArithmeticOperation arithmeticOperation)
		{
			var sep=string.Format("{{{0}}}", arithmeticOperation);
			for(int i=0; i<items.Count; i++)
			{
				var item=items[i];
				int mult=item.IndexOf(sep, StringComparison.Ordinal);
				if(mult>-1)
				{
					items[i]=item.Substring(0, mult);
					items.Insert(i+1, arithmeticOperation.ToString());
					items.Insert(i+2, item.Substring(mult+sep.Length));
					// Steps past the inserted operator name so the loop next scans the remainder,
					// catching further occurrences of the same operator.
					i++;
				}
			}
		}
		public static bool TryParse(string valuestring, out TNumeric value)
		{
			double dblValue;
			// double.TryParse reads the text, and the number it gives is converted to TNumeric; if
			// that conversion throws (range), this returns false with the default value.
			if(double.TryParse(valuestring, out dblValue))
				try
				{
					value=(TNumeric)Convert.ChangeType(dblValue, typeof(TNumeric), NumberFormatInfo.CurrentInfo);
					return true;
				}
				catch {}

			value=default(TNumeric);
			return false;
		}

		public override IEnumerable<Operation> Operations { get {
				// New instances on each call; they still match stored ones because Operation
				// equality compares Name.
				return new[]{
					new NumericalOperation(0, false),
					new NumericalOperation(-1, false),
					new NumericalOperation(1, false),
					new NumericalOperation(0, true),
					new NumericalOperation(-1, true),
					new NumericalOperation(1, true),
				};
			} }

		public override string ReadableExpression
		{
			get
			{
				var tokens=ParseExpression(RightExpression);
				TNumeric dummy;
				// A lone number is echoed as the parsed value's own text; otherwise operator names
				// are replaced by FieldFactory's display text, indexed by enum value.
				if(tokens.Count==1 && TryParse(tokens[0], out dummy))
					return dummy.ToString();

				string result=tokens[0];
				for(int i=1; i<tokens.Count; i+=2)
					result+=" "+FieldFactory.ArithmeticOperationText[(int)Enum<ArithmeticOperation>.Parse(tokens[i])]+" "+tokens[i+1];
				return result;
			}
		}
	}
}
