/*
 * The three kinds of name that NameSolver methods take.
 */
namespace TORLAFEN.UI.Expressions
{
    public enum NameType
    {
        Simple, Parameterized, Array
    }
}
