/*
 * Starts a process and blocks until it exits, then returns its exit code. The Exited handler
 * records the code and sets the gate the caller waits on. EnableRaisingEvents must be set, or
 * Exited never fires and the wait never ends.
 */
using System.Diagnostics;
using System.Threading;

namespace TORLAFEN.API.UI
{
    public class RunProcessSynchronous : IRunProcessSynchronous
    {
        public int Run(ProcessStartInfo processStartInfo)
        {
            int exitCode = int.MinValue;
            var gate = new ManualResetEvent(false);
            Process proc = new Process { StartInfo = processStartInfo };
            proc.EnableRaisingEvents = true;
            // Subscribed before Start so that a process which exits quickly still signals the
            // gate.
            proc.Exited += (procSender, _) =>
                {
                    exitCode = ((Process)procSender).ExitCode; 
                    gate.Set();
                };
            
            proc.Start();
            gate.WaitOne();


            return exitCode;
        }
    }
}
