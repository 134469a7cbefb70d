/*
 * Offers the public static members of a class, System.Math by default, as functions in
 * expressions. KnownName looks up a public static member with that name by reflection. Translate
 * prefixes the name with the class's full name, so generated code calls the class directly. Names
 * lists each member with a signature-like description, and Flush emits nothing because no fields
 * are needed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace TORLAFEN.UI.Expressions
{
    public class FunctionNameSolver : NameSolver
    {
        private readonly string _Namespace;
        private readonly Type BaseClass;

        public FunctionNameSolver()
            : this(typeof(Math))
        {
        }

        public FunctionNameSolver(Type Class)
            : this(Class, null)
        {
        }
        public FunctionNameSolver(Type Class, string _Namespace)
        {
            BaseClass = Class;
            // A null or empty namespace falls back to the class name, so Math is shown as "Math
            // Functions".
            if (string.IsNullOrEmpty(_Namespace)) this._Namespace = Class.Name;
            else this._Namespace = _Namespace;
        }

        public string Translate(string Name, NameType NameType)
        {
            // Example: "Sqrt" becomes "System.Math.Sqrt".
            return BaseClass.FullName + "." + Name;
        }

        public bool KnownName(string Name, NameType NameType)
        {
            // Array-style names are refused; other name types are checked against the class's
            // public static members.
            if (NameType == NameType.Array) return false;
            MemberInfo[] api = BaseClass.GetMember(Name, 
                BindingFlags.Static | BindingFlags.Public);
            // GetMember returns an empty array when nothing matches, so the length check decides.
            return api != null && api.Length > 0;
        }

        public IEnumerable<ExpressionName> Names
        {
            get
            {
                foreach (MemberInfo mi in BaseClass.GetMembers(BindingFlags.Static | BindingFlags.Public))
                {
                    if (!Filter(mi)) continue;
                    // Methods get their parameter names in parentheses; other members keep the
                    // bare name. Example: Pow with parameters x and y is described as "Pow(x, y)".
                    // Each overload yields its own entry under the same name.
                    string format = mi.Name;
                    MethodInfo method_info = mi as System.Reflection.MethodInfo;
                    if (method_info != null)
                    {
                        format += "(";
                        bool first = true;
                        foreach (ParameterInfo param_info in method_info.GetParameters())
                        {
                            if (!first) format += ", ";
                            else first = false;
                            format += param_info.Name;
                        }
                        format += ")";
                    }
                    yield return new ExpressionName(mi.Name, format);
                }
            }
        }

        /// <summary>
        /// Subclasses override this to hide members from Names. It does not affect KnownName, so
        /// hidden members still resolve.
        /// </summary>
        protected virtual bool Filter(MemberInfo mi)
        {
            return true;
        }

        public string Namespace
        {
            get { return _Namespace + " Functions"; }
        }

        public bool Functional
        {
            get { return true; }
        }

        public void Flush(FlushScope Scope, TextWriter Writer)
        {
            
        }
    }
}
