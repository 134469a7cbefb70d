/*
 * Makes two fixed names, tick and dpp, available to generated expression code. KnownName accepts
 * only these two, and Translate returns them unchanged. Flush declares them as double fields in
 * class scope and assigns them from the contract info of root's master series in constructor
 * scope. The constructor lines only compile if the generated class has an object named root in
 * scope.
 */
using System.Collections.Generic;
using TORLAFEN.UI.Expressions;
using System.IO;

namespace TORLAFEN.Chart.Expressions
{
    class ContractPropertiesNameSolver : NameSolver
    {
        public string Translate(string Name, NameType NameType)
        {
            return Name;
        }

        public bool KnownName(string Name, NameType NameType)
        {
            return Name == "tick" ||
                Name == "dpp";
        }

        public void Flush(FlushScope Scope, TextWriter Writer)
        {
            if (Scope == FlushScope.Class)
            {
                Writer.WriteLine("double tick = 0;");
                Writer.WriteLine("double dpp = 0;");
            }
            else if (Scope == FlushScope.Constructor)
            {
                // Both fields start at 0 from the class-scope declarations and take the contract's
                // tick size and DPP once, when the generated object is constructed.
                Writer.WriteLine("tick = root.MasterSeries.ContractInfo.TickSize;");
                Writer.WriteLine("dpp = root.MasterSeries.ContractInfo.DPP;");
            }
        }

        public IEnumerable<ExpressionName> Names
        {
            get
            {
                return new ExpressionName[]{
                new ExpressionName("tick"),
                new ExpressionName("dpp")};
            }
        }

        public string Namespace
        {
            get { return "Contract Properties"; }
        }


        public bool Functional
        {
            get { return false; }
        }
    }
}
