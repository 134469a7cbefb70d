/*
 * Runs an action on a new foreground thread and returns without waiting.
 */
using System.Threading;
using BRIRETO.CommLib;

namespace TORLAFEN.API.UI
{
    public class LaunchThread : ILaunchThread
    {
        public void Launch(Net4Action action)
        {
            new Thread(() => action()).Start();
        } 
    }
}
