/*
 * Starts a process without waiting for it or reading its exit code.
 */
using System.Diagnostics;

namespace TORLAFEN.API.UI
{
    public class StartProcess : IStartProcess
    {
        public void Start(ProcessStartInfo processStartInfo)
        {
            Process.Start(processStartInfo);
        }
    }
}
