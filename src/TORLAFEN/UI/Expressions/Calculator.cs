/*
 * Turns a user formula into C# and compiles it in memory. Translate rewrites each name through the
 * first solver that knows it. Generate wraps the result in a class named expression whose
 * constructor takes the root and whose evaluate method casts the formula to the result type.
 * CompileInternal compiles that source with System.dll plus the subclass's extra assemblies and
 * hands the compiled type to the Expression. Solvers may add their own code to the namespace,
 * class, constructor and function through Flush.
 */
using TORLAFEN.UI;
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Collections.Generic;
using Microsoft.CSharp;
using System.Security.Permissions;
using System.Security;

namespace TORLAFEN.UI.Expressions
{
   public abstract class Calculator
   {
      /// <summary>
      /// Tried in list order; the first solver whose KnownName accepts a name translates it, so
      /// earlier solvers win when several know the same name.
      /// </summary>
      public readonly List<NameSolver> NameSolvers = new List<NameSolver>();

      internal string CurrentExpression = string.Empty;
      public Calculator(params NameSolver[] NameSolvers)
      {
         this.NameSolvers.AddRange(NameSolvers);
      }

      /// <summary>
      /// File names referenced by the compiled code besides System.dll.
      /// </summary>
      protected virtual string[] AdditionalAssemblies { get { return new string[0]; } }

      /// <summary>
      /// Written as the parameter type of the generated constructor; object unless a subclass
      /// overrides it.
      /// </summary>
      protected virtual string RootType { get { return "object"; } }

      /// <summary>
      /// When true, a colon is read as part of a name, so A:B stays one name.
      /// </summary>
      protected virtual bool ColonPermitted { get { return true; } }

      public virtual string Translate(string expression)
      {
         this.CurrentExpression = expression;
         // Spaces are removed before scanning, so A B is read as the single name AB.
         expression = expression.Replace(" ", "");
         string exp = string.Empty;
         string name = string.Empty;
         int bracketCounter = 0;
         char prev = ' ';
         bool bQuote = false;
         for (int i = 0; i < expression.Length; i++)
         {
            char c = expression[i];
            // Text between double quotes is copied as it is and never read as a name.
            if (c == '\"')
            {
               bQuote = !bQuote;
               exp += c;
               prev = c;
               continue;
            }
            if (bQuote)
            {
               exp += c;
               continue;
            }
            // Look-ahead character; a space marks the end of the text, since no other spaces
            // remain.
            char next = i < expression.Length - 1 ? expression[i + 1] : ' ';
            // A letter, digit, underscore, dot or permitted colon joins the name when a name is
            // open or when the previous character is not a digit. Once a name is open, digits,
            // dots and, while its brackets are open, every character join it.
            if ((char.IsLetterOrDigit(c) || c == '_' || (c == '.') || (c == ':' && ColonPermitted)) &&
               ((name.Length > 0) || ((prev < '0' || prev > '9'))) ||
               (name.Length > 0 && (((c >= '0' && c <= '9') || (bracketCounter > 0) || c == '.'))))
            {
               name += c;
               // Brackets are counted only inside a name, so a call such as F(a,b) is collected
               // whole and translated when its closing bracket brings the count back to zero.
               if (c == '(') bracketCounter++;
               else if (c == ')')
               {
                  bracketCounter--;
                  // A finished call is translated as a whole unless a member access follows; if no
                  // solver knows it, the text stays in the name and scanning goes on.
                  if (bracketCounter == 0 && next != '.') // finish name
                  {
                     string newName = this.TranslateName(name, next, false);
                     if (!string.IsNullOrEmpty(newName))
                     {
                        exp += newName;
                        name = string.Empty;
                     }
                  }
               }
               prev = c;
               continue;
            }
            // do not translate empty name (i.e. X+2), or too ("X.", "Type.")
            if (name.Length <= 0)
            {
               exp += c;
               prev = c;
               continue;
            }
            // The name ends at this character. If no solver knows it, a following ( starts a call
            // that is collected whole, with bracketCounter counting that bracket; any other
            // character makes it an unknown name.
            string newName1 = this.TranslateName(name, c, false);
            if (string.IsNullOrEmpty(newName1))
            {
               if (c != '(') throw new UnknownNameException(this, name);
               name += c;
               bracketCounter = 1;
            }
            else
            {
               exp += (newName1 + c);
               name = string.Empty;
            }
            prev = c;
         }
         // A name still open at the end must resolve: with ShouldBe true, TranslateName throws
         // unless it is known, numeric or starts with a dot.
         if (!string.IsNullOrEmpty(name))
         {
            string newName = TranslateName(name, ' ', true);
            exp += newName;
         }
         return exp;
      }

      /// <summary>
      /// The next character picks the kind of name: ( for a call, [ for an indexer, otherwise
      /// simple. Names no solver knows pass through unchanged when they parse as numbers or start
      /// with a dot, as in a member access after a call; otherwise the result is empty, or an
      /// exception is thrown when ShouldBe is set.
      /// </summary>
      private string TranslateName(string Name, char Next, bool ShouldBe)
      {
         NameType nt = NameType.Simple;
         if (Next == '(') nt = NameType.Parameterized;
         else if (Next == '[') nt = NameType.Array;
         foreach (NameSolver ns in NameSolvers)
         {
            if (ns.KnownName(Name, nt))
               return ns.Translate(Name, nt);
         }
         double defVal = 0d;
         if (double.TryParse(Name, out defVal)) return Name;
         bool point = Name.StartsWith(".");
         if (ShouldBe && !point) throw new UnknownNameException(this, Name);
         if (!point) return string.Empty;
         return Name;
      }
       
      /// <summary>
      /// The namespace and class written here must match the type name that
      /// CompileWithEnvironmentPermission looks up in the compiled assembly.
      /// </summary>
      private string Generate(Expression Expression)
      {
         string exp = Translate(Expression.Text);
         StringWriter swGenerated = new StringWriter();
         swGenerated.WriteLine("namespace TORLAFEN.UI.Expressions.Temporary{");
         swGenerated.WriteLine("using System;");
         Flush(swGenerated, FlushScope.Namespace);
         swGenerated.WriteLine("public class expression{");
         Flush(swGenerated, FlushScope.Class);
         swGenerated.WriteLine("public expression({0} root)", RootType);
         swGenerated.WriteLine("{");
         Flush(swGenerated, FlushScope.Constructor);
         swGenerated.WriteLine("}");
         swGenerated.WriteLine("public " + Expression.ResultType.FullName + " evaluate(){");
         Flush(swGenerated, FlushScope.Function);
         // The cast gives the formula's value the declared result type of evaluate.
         swGenerated.WriteLine("return ({0})({1});", Expression.ResultType.FullName, exp);
         swGenerated.WriteLine("} // function");
         swGenerated.WriteLine("}; // class");
         swGenerated.WriteLine("} // namespace");
         return swGenerated.ToString();
      }

      protected virtual void Flush(TextWriter sw, FlushScope Scope)
      {
         foreach (NameSolver ns in NameSolvers)
         {
            ns.Flush(Scope, sw);
         }
      }


      internal void CompileInternal(Expression Expression)
      {
         string sources = this.Generate(Expression);
         CSharpCodeProvider provider =
             new CSharpCodeProvider();
         CompilerParameters cp = new CompilerParameters();
         cp.GenerateInMemory = true;
         // Warnings, such as a contract property the formula does not use, are no errors of it.
         cp.WarningLevel = 0;
         cp.ReferencedAssemblies.Add("System.dll");
         // Extra assemblies are taken from the executable's folder when present there; otherwise
         // the bare name is left for the compiler to find.
         string path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\";
         foreach (string s in AdditionalAssemblies)
         {
            string sP = s;
            if (File.Exists(path + s))
            {
               sP = path + s;
            }
            cp.ReferencedAssemblies.Add(sP);
         }
         // The three nested methods each assert one permission (unmanaged code, file I/O,
         // environment) and revert it in finally, so the asserts last only for the compile step.
         new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
         try
         {
            CompileWithFileIOPermission(Expression, sources, provider, cp);
         }
         finally
         {
            SecurityPermission.RevertAssert();
         }
      }

      private void CompileWithFileIOPermission(Expression Expression, string sources, CSharpCodeProvider provider, CompilerParameters cp)
      {
         new FileIOPermission(PermissionState.Unrestricted).Assert();
         try
         {
            CompileWithEnvironmentPermission(Expression, sources, provider, cp);
         }
         finally
         {
            SecurityPermission.RevertAssert();
         }
      }
       
      private void CompileWithEnvironmentPermission(Expression Expression, string sources, CSharpCodeProvider provider, CompilerParameters cp)
      {
         new EnvironmentPermission(PermissionState.Unrestricted).Assert();
         try
         {
            try
            {
               CompilerResults cr = provider.CompileAssemblyFromSource(cp, new string[] { sources });
               // Reports the first error that is not a warning; HasErrors guarantees there is one.
               if (cr.Errors.HasErrors)
               {
                  CompilerError firstError = null;
                  foreach (CompilerError ce in cr.Errors)
                  {
                     if (!ce.IsWarning) { firstError = ce; break; }
                  }
                  throw new CalculatorException(this, firstError.ErrorText);
               }
               //Get 'expression' class and its 'evaluate' method:
               Expression.Body(cr.CompiledAssembly.GetType("TORLAFEN.UI.Expressions.Temporary.expression"), "evaluate");
            }
            catch (System.Exception ex)
            {
               // Any failure here, including the CalculatorException thrown just above, is
               // rethrown as a CalculatorException carrying only the message.
               throw new CalculatorException(this, ex.Message);
            }
         }
         finally
         {
            SecurityPermission.RevertAssert();
         }
      }

      /// <summary>
      /// Subclasses return the object their formulas work on; ChartCalculator returns its chart.
      /// </summary>
      public abstract object Root { get; }

   }
}
