/*
 * Fills the combo box with expression names from a calculator's non-functional name solvers, and
 * finds an item's index by its displayed text.
 */
namespace TORLAFEN.Chart.Controls {

	using System.Collections.Generic;
	using TORLAFEN.UI;
	using TORLAFEN.UI.Controls;
	using TORLAFEN.UI.Expressions;
	using TORLAFEN.UI.View;

	class NamesComboBox : ExtCombo <ExpressionName> {

		Calculator Calculator;

		public void Load(Calculator Calculator) {
			// Must be set before Load reads Names, whose getter walks this calculator's solvers.
			this.Calculator = Calculator;
			Load(Names, Singleton <StringFormatter <ExpressionName>>.Instance);
		}

		public int IndexOf(string Name) {
			for (int Index = 0; Index < Items.Count; Index++)
			if (Items[Index].ToString() == Name)
			return Index;
			return -1;
		}

		IEnumerable <ExpressionName> Names {
			get {
				foreach (NameSolver NameSolver in Calculator.NameSolvers)
				if (!NameSolver.Functional)
				foreach (ExpressionName Name in NameSolver.Names)
				yield return Name;
			}
		}
	}
}
