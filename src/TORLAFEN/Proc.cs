/*
 * Declares a parameterless delegate that returns nothing, hidden from editor browsing.
 */
using System.ComponentModel;

namespace TORLAFEN
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate void MyProc();
}
