using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.CommLib;

namespace TORLAFEN.DDE
{
    /// <summary>
    /// Spezialized <see cref="DdeHandlers"/> class for particular objects. 
    /// </summary>
    /// <typeparam name="Handler"></typeparam>
    /// <example>Using of object handlers
    /// <code>
    /// //Example how to register the [TRADER] handler
    /// server.Types.Register( "TRADER", new DdeHandlersT&lt;Trader&gt;( this ) );
    /// </code>
    /// </example>
    class DdeHandlersT<Handler> : DdeHandlers
    {
        /// <summary>
        /// Constructs the specialized <see cref="DdeHandlersT{Handler}"/> class.
        /// </summary>
        /// <param name="Api">The client API.</param>
        /// <param name="FindCoreObject">Core object getter.</param>
        public DdeHandlersT(DdeApiIB Api, FindCoreObject FindCoreObject)
            :base(Api, FindCoreObject)
        {
        }
        /// <summary>
        /// Creates the <see cref="Definition"/> for the client <paramref name="id"/>.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>Returns the initialized <see cref="Definition"/> instance.</returns>
        protected internal override Definition CreateDefinition(string id)
        {
            // The Handler type argument is passed on as a Type and is not constrained. Every
            // definition this factory creates for a client id is therefore bound to that same
            // handler type.
            return new Definition(this, typeof(Handler), id);
        }
    }
}
