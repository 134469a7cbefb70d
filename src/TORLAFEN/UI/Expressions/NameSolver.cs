/*
 * Interface that resolves names used in expressions. It translates and recognizes names by
 * NameType, writes output for a FlushScope to a TextWriter, and lists its ExpressionName entries.
 */
using System.IO;
using System.Collections.Generic;

namespace TORLAFEN.UI.Expressions
{
    /// <summary>
    /// Responsible for clarification of variables names. 
    /// </summary>
    public interface NameSolver
    {
        string Translate(string Name, NameType NameType);
        bool KnownName(string Name, NameType NameType);
        void Flush(FlushScope Scope, TextWriter Writer);
        IEnumerable<ExpressionName> Names { get; }
        string Namespace { get; }
        bool Functional { get; }
    }
}
