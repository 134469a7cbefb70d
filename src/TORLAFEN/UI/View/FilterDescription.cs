/*
 * Extends the filtering library's filter description so its fields are the columns of a view. One
 * constructor parses free text into conditions. It splits on the word AND, matches each part to a
 * column by title prefix and then to an operation by text prefix. When that fails, it falls back
 * to a caller-supplied smart filter that proposes column names. CreateCondition picks the
 * condition class from the column's value type.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.FilterDescriptions;

namespace TORLAFEN.UI.View {
  public class FilterDescription<T> : BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> {
    public ColumnProvider<T> ColumnProvider {
      get { return FieldProvider as ColumnProvider<T>; }
    }

    public FilterDescription() {
      FieldProvider = FilterConfig.Instance.GetColumnProvider<T>();
    }

    public FilterDescription(string name, string field, string operation, string expression)
      : this() {
      Add(field, operation, expression);
      Name = name;
      // Only a named description counts as Generated.
      Generated = !string.IsNullOrEmpty(name);
    }

    public FilterDescription(string expressions, 
                             ExtView<T> view, 
                             SmartFilterDelegate smartFilter, 
                             SmartFilterPostProcessDelegate smartPostProcess)
      : this() {
      // Replaces the configured provider so column lookups below see the view's columns;
      // ColumnProvider is null whenever FieldProvider is not a ColumnProvider<T>.
      FieldProvider = new ColumnProvider<T>(view);
      
      // Splits only on whole-word AND or and, not And: "Price > 5 AND Name = x" gives "Price > 5 "
      // and " Name = x", and empty parts are skipped.
      foreach (string expr in 
        Regex.Split(expressions, @"\b(?:AND|and)\b")) {
        string ex = expr.Trim();
        if (ex.Length == 0) {
          continue;
        }
        bool ok = false;
        foreach (IColumn<T> col in ColumnProvider.Columns) {
          // Columns are tried in provider order; a column whose title matches but offers no
          // matching operation lets the search move on to the next column.
          if (ex.StartsWith(col.FullTitle) || ex.StartsWith(col.Title)) {
            ICondition<T> cond = col.CreateCondition(this);
            // Cuts the length of whichever title matched, FullTitle taking precedence.
            string title = ex.StartsWith(col.FullTitle) ? col.FullTitle : col.Title;
            string rest = ex.Substring(title.Length).Trim();
            // Operation texts are matched ignoring case, while the right-hand value is cut from
            // rest and keeps its case.
            string condExpr = rest.ToLower();

            foreach (BRIRETO.Filtering.Conditions.Operation op in cond.Operations) {
              // Operations are tried in their listed order and the first prefix wins, unless a
              // longer operation text is a prefix too (">=" is not read as ">").
              if (condExpr.StartsWith(op.Text.ToLower()) &&
                  !cond.Operations.Any(longer => longer.Text.Length > op.Text.Length && condExpr.StartsWith(longer.Text.ToLower()))) {
                // Stored under FullTitle whichever title matched, with the operation's name and
                // the text after the operation.
                Add(col.FullTitle, op.Name, 
                  rest.Substring(op.Text.Length).Trim());
                ok = true;
                break;
              }
            }

            if (ok) {
              break;
            }
          }
        }
        
        if (!ok) {          
          if (smartFilter != null) {
            // Each proposed name that resolves to a column is tried in turn; if post-processing or
            // setting RightExpression throws, the next name is tried, and the first success is
            // stored with no operation.
            foreach (string name in smartFilter(ex)) {
              IColumn<T> col = ColumnProvider.FindColumn(name);
              if (col != null) {
                var cond = col.CreateCondition(this);
                try {
                  if (smartPostProcess != null) {
                    ex = smartPostProcess(name, ex);                  
                  }
                  cond.RightExpression = ex;
                  Add(name, null, ex);
                  ok = true;
                  break;
                } catch { }                
              }          
            }
          }

          if (!ok) {
            // One unparsed part aborts construction of the whole description.
            throw new Exception("Invalid expression: " + ex);
          }
        }
      }
    }

    public virtual ICondition<T> CreateCondition<TValue>(Column<T, TValue> column) {
      return base.CreateCondition(column);
    }

    public override Condition<T> CreateCondition<TValue>(FieldWrapper<T, TValue> field) {
      Column<T, TValue> col = field as Column<T, TValue>;
      // A custom condition from FilterConfig takes precedence over the type-based choice below.
      ICondition<T> res = FilterConfig.Instance.CreateCustomCondition<T, TValue>(ColumnProvider, field as Column<T, TValue>);
      
      if (res == null) {
        if (typeof(TValue).IsEnum) {
          // Enums without [Flags] get EnumCondition, flag enums FlagCondition.
          res = typeof(TValue).GetCustomAttributes(typeof(FlagsAttribute), false).Length == 0 
            ? new EnumCondition<T, TValue>(ColumnProvider, col) as ICondition<T>
            : new FlagCondition<T, TValue>(ColumnProvider, col);
        } else if (typeof(TValue) == typeof(int) ||
                   typeof(TValue) == typeof(short) ||
                   typeof(TValue) == typeof(uint) ||
                   typeof(TValue) == typeof(ushort) ||
                   typeof(TValue) == typeof(long) ||
                   typeof(TValue) == typeof(ulong) ||
                   typeof(TValue) == typeof(byte) ||
                   typeof(TValue) == typeof(double) ||
                   typeof(TValue) == typeof(float) ||
                   typeof(TValue) == typeof(decimal)) {
          // Only the listed numeric types count; sbyte, char and nullable numbers fall through to
          // StringCondition.
          res = new NumericalCondition<T, TValue>(ColumnProvider, col);
        } else if (typeof(TValue) == typeof(bool)) {
          res = new BoolCondition<T>(ColumnProvider, field as Column<T, bool>);
        } else if (typeof(TValue) == typeof(DateTime)) {
          res = new DateTimeCondition<T>(ColumnProvider, field as Column<T, DateTime>);
        } else {
          // The last argument is true only when TValue is string itself.
          res = new StringCondition<T, TValue>(ColumnProvider, 
            col, typeof(TValue) == typeof(string));
        }
      }

      // The first listed operation becomes the initial one.
      var e = res.Operations.GetEnumerator();
      e.MoveNext();
      res.Operation = e.Current;
      return res as Condition<T>;
    }

    public FilterDescription<T> Clone() {
      return Tools.Clone(this);
    }
  }
}
