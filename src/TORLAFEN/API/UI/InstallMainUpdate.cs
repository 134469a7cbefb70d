/*
 * Checks an installer file's signature and then starts it through the shell, with the bool
 * overload choosing the command-line arguments.
 */
using System.Diagnostics;

namespace TORLAFEN.API.UI
{
    public class InstallMainUpdate : IInstallMainUpdate
    {
        public readonly IStartProcess _startProcess;
        private readonly IVerifySignature _verifySignature;

        public InstallMainUpdate(IVerifySignature verifySignature, IStartProcess startProcess)
        {
            _verifySignature = verifySignature;
            _startProcess = startProcess;
        }

        public void Install(string filePath, bool isCritical)
        {
            // A critical update passes null arguments, so the installer runs with its normal
            // interface; otherwise "/verysilent" is passed.
            Install(filePath, isCritical ? null: "/verysilent");
        }

        public void Install(string filePath, string arg)
        {
            // Nothing is read back from Verify, so only an exception from it stops the launch.
            _verifySignature.Verify(filePath);
            _startProcess.Start(GetProcessStartInfo(filePath, arg));
        }

        private ProcessStartInfo GetProcessStartInfo(string fileName, string args)
        {
            return new ProcessStartInfo { UseShellExecute = true, FileName = fileName, Arguments = args };
        }
    }
}
