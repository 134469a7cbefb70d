/*
 * Verifies a downloaded installer's signature, then runs it with the /verysilent argument and
 * waits for it to exit. Any exception from verification or from starting the process is caught,
 * reported, and turned into false. The installer's exit code decides success: zero reports
 * Completed, and anything else reports the code.
 */
using System;
using System.Diagnostics;

namespace TORLAFEN.API.UI
{
    public class InstallPluginUpdate : IInstallPluginUpdate
    {
        private readonly IVerifySignature _verifySignature;
        private readonly IRunProcessSynchronous _runProcessSynchronous;
        private const string VerySilent = "/verysilent";

        public InstallPluginUpdate(IVerifySignature verifySignature,
            IRunProcessSynchronous runProcessSynchronous)
        {
            if (verifySignature == null) throw new ArgumentNullException("verifySignature");
            if (runProcessSynchronous == null) throw new ArgumentNullException("runProcessSynchronous");

            _verifySignature = verifySignature;
            _runProcessSynchronous = runProcessSynchronous;
        }

        public bool Install(string filePath, LocalizingHandler reportProgress)
        {
            try
            {

                reportProgress("Checking signature");
                // Verify returns nothing, so a failed check can stop installation only by
                // throwing; the catch then reports it and the installer is never started.
                _verifySignature.Verify(filePath);

                reportProgress("Installing...");
                return RunProcess(filePath, reportProgress);
            }
            catch (Exception startException)
            {
                reportProgress("Failed to run ({0})", startException.Message);
                return false;
            }
        }

        private bool RunProcess(string filePath, LocalizingHandler reportProgress)
        {
            // Blocks until the installer process exits.
            int exitCode = _runProcessSynchronous.Run(GetProcessStartInfo(filePath));
            var isSuccess = exitCode == 0;

            if (isSuccess)
            {
                reportProgress("Completed");
            }
            else
            {
                reportProgress("Failed,Code:{0}", exitCode);
            }

            return isSuccess;
        }

        private ProcessStartInfo GetProcessStartInfo(string fileName)
        {
            return new ProcessStartInfo { UseShellExecute = true, FileName = fileName, Arguments = VerySilent };
        }
    }
}
