namespace TORLAFEN.UI.Expressions
{
    /// <summary>
    /// Part of generated code a name solver writes at flush time.
    /// </summary>
    public enum FlushScope
    {
        /// <summary>
        /// Declarations of class, function, variables etc.
        /// </summary>
        Namespace, 
        /// <summary>
        /// Declarations of variables, functions etc.
        /// </summary>
        Class,
        /// <summary>
        /// Code to run when object is being constructed.
        /// </summary>
        Constructor, 
        /// <summary>
        /// Function body.
        /// </summary>
        Function
    }
}
