/*
 * Resolves names of the form fname(id), which point at lines exposed by chart drawing objects.
 * KnownName checks that id finds an ILineProvider whose line names include one starting with
 * fname(. Translate records each distinct name and maps it to the identifier __fname_id. Flush
 * then declares one LineReference field per recorded name, and constructs each one with root, the
 * id and the name's position in the provider's LineNames. Every name must pass through Translate
 * before Flush runs, or no field is emitted for it.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart.DrawingTools;
using System.IO;

namespace TORLAFEN.Chart.Expressions
{
    class LinesNameSolver : NameSolver
    {
        private ChartProfile Chart;

        /// <summary>
        /// Distinct names seen by Translate, in first-seen order; both Flush scopes read this list.
        /// </summary>
        private List<string> LinesImpl = new List<string>();

        public LinesNameSolver(ChartProfile Chart)
        {
            this.Chart = Chart;
        }

        public string Translate(string Name, NameType NameType)
        {
            // A repeated name is stored once, so it yields a single field declaration.
            int index = LinesImpl.IndexOf(Name);
            if (index == -1)
            {
                LinesImpl.Add(Name);
                index = LinesImpl.Count - 1;
            }
            // Example: "Upper(12)" splits into "Upper", "12" and "", giving "__Upper_12". The name
            // is expected to have passed KnownName, which requires exactly three parts.
            string[] names = Name.Split('(', ')');
            return "__" + names[0] + "_" + names[1];
        }

        public bool KnownName(string Name, NameType NameType)
        {
            if (NameType == NameType.Parameterized) return false;
            string[] names = Name.Split('(', ')');
            // A name such as "Upper(12)" splits into three parts, the last one empty. Names
            // without parentheses give one part and are rejected.
            if (names.Length != 3) return false;
            string fname = names[0];
            int id=0;
            if (int.TryParse(names[1], out id))
            {
                ILineProvider ilp = Chart.FindCustomAnnotation(id) as ILineProvider;
                if (ilp != null)
                {
                    foreach (ExpressionName en in ilp.LineNames)
                    {
                        // Only the function part is matched, as a prefix, so here any line of that
                        // provider named fname(...) counts. Flush later needs an exact name match.
                        if (en.Name.StartsWith(fname + "("))
                            return true;
                    }
                }
            }
            return false;
        }

        public void Flush(FlushScope Scope, TextWriter Writer)
        {
            if (Scope == FlushScope.Class)
            {
                foreach (string line in LinesImpl)
                {
                    string[] names = line.Split('(', ')');
                    string LineClass = "Line";
                    // Emits, for example, "LineReference __Upper_12;".
                    Writer.WriteLine("{2}Reference __{0}_{1};", names[0], names[1], LineClass);
                }
            }
            else if (Scope == FlushScope.Constructor)
            {
                foreach (string line in LinesImpl)
                {
                    string[] names = line.Split('(', ')');
                    int id = 0;
                    if (int.TryParse(names[1], out id))
                    {
                        ILineProvider ilp = Chart.FindCustomAnnotation(id) as ILineProvider;
                        if (ilp != null)
                        {
                            // i is the name's position in LineNames. It becomes the subline
                            // argument, which LineReference passes to GetLine.
                            int i = 0;
                            foreach (ExpressionName en in ilp.LineNames)
                            {
                                // Only an exact match emits an assignment. If no line name
                                // matches, the declared field is never assigned.
                                if (en.Name == line)
                                {
                                    Writer.WriteLine("__{1}_{0} = new {3}(root, {0}, {2});", names[1], names[0], i, typeof(TORLAFEN.Chart.Expressions.LineReference).Name);
                                    break;
                                }
                                i++;
                            }
                        }
                    }
                }
            }
        }

        public IEnumerable<ExpressionName> Names
        {
            get
            {
                foreach (DrawingObject objDraw in Chart.DrawingObjects)
                {
                    // Only drawing objects with a positive ID are offered as line names.
                    if (objDraw.ID > 0)
                    {
                        ILineProvider ilp = objDraw as ILineProvider;
                        if (ilp == null) continue;
                        foreach (ExpressionName name in ilp.LineNames)
                        {
                            yield return name;
                        }
                    }
                }
            }
        }

        public string Namespace
        {
            get { return "Lines and Trends"; }
        }

        public bool Functional
        {
            get { return false; }
        }
    }
}
