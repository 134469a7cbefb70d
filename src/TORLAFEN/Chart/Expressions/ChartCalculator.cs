/*
 * Adapts the expression calculator to charts. Names in a formula are tried against the chart's
 * series, then its lines, then contract properties, then functions, and the first solver that
 * knows a name translates it. The generated code may also reference Windows Forms and this
 * program's own assembly.
 */
using System.Reflection;
using TORLAFEN.UI.Expressions;

namespace TORLAFEN.Chart.Expressions
{
   public class ChartCalculator : Calculator
   {
      internal ChartProfile Chart;
      public ChartCalculator(ChartProfile Chart)
         : base(
         new SeriesNameSolver(Chart),
         new LinesNameSolver(Chart),
         TORLAFEN.Singleton<ContractPropertiesNameSolver>.Instance,
         TORLAFEN.Singleton<FunctionNameSolver >.Instance )
      {
         this.Chart = Chart;
      }

      protected override string[] AdditionalAssemblies
      {
         get
         {
            // These are bare file names; the base class puts the executable's folder in front only
            // when the file exists there.
            return new string[] { "System.Windows.Forms.dll", typeof(ChartCalculator).Assembly.GetName().Name + ".dll" };
         }
      }
      protected override string RootType { get { return typeof(TORLAFEN.Chart.ChartProfile).Name; } }

      public override object Root { get { return Chart; } }
   }
}
