/*
 * Runs several actions at once, each on its own thread started through ILaunchThread, and blocks
 * until every action has finished. Each action is paired with its own gate, which is set when the
 * action ends.
 */
using System.Collections.Generic;
using System.Threading;
using BRIRETO.CommLib;

namespace TORLAFEN.API.UI
{
    public class RunParallel : IRunParallel
    {
        private readonly ILaunchThread _launchThread;

        public RunParallel(ILaunchThread launchThread)
        {
            _launchThread = launchThread;
        }

        public void Run(params Net4Action[] actions)
        {
            var gates = new List<ManualResetEvent>();

            foreach (var action in actions)
            {
                // Declared inside the loop so that each thread's closure sets its own gate.
                var gate = new ManualResetEvent(false);
                gates.Add(gate);
                _launchThread.Launch(() =>
                                         {
                                             try
                                             {
                                                 action();
                                             }
                                             finally
                                             {
                                                 // Set in finally so that a throwing action still
                                                 // releases the waiting caller.
                                                 gate.Set();
                                             }
                                         });
            }

            // With no actions the list is empty and Run returns at once.
            foreach (var gate in gates)
            {
                gate.WaitOne();
            }
        }
    }
}
