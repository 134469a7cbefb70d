/*
 * Delegate signatures that map a filter expression to strings, and that rewrite an expression for
 * a column.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace TORLAFEN.UI.View
{
    public delegate IEnumerable<string> SmartFilterDelegate(string Expression);
    public delegate string SmartFilterPostProcessDelegate(string FilterColumn, string Expression);
}
