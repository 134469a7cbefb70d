namespace TORLAFEN.UI.Expressions
{
    /// <summary>
    /// Lifecycle of a compiled expression; Invalid comes first so it is the default value 0.
    /// </summary>
    public enum ExpressionState
    {
        /// <summary>
        /// Execution of a last method had resulted in an error, and all properties and methods shall be treated as invalid.
        /// </summary>
        Invalid,

        /// <summary>
        /// Instance has just been constructed, no compiled methods present.
        /// </summary>
        None,

        /// <summary>
        /// Code has been successfully compiled, but the <see cref="IExpression2.Initialize"/> method 
        /// has not been called.
        /// </summary>
        Compiled,

        /// <summary>
        /// The <see cref="IExpression2.Initialize"/> method has been successfully called, 
        /// but the <see cref="IExpression2.Calculate"/> method has not been invoked yet.
        /// </summary>
        Initialized,

        /// <summary>
        /// The <see cref="IExpression2.Calculate"/> method has been successfully called after the last <see cref="IExpression2.Initialize"/>.
        /// </summary>
        Calculated,

        NotReady = Invalid,

        Changed = None,

        Usable = Compiled
    }
}
