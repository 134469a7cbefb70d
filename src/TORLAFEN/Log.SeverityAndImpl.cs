using System;
using System.Runtime.CompilerServices;
namespace TORLAFEN
{
    /// <summary>
    /// The numbers rise with severity, from N_A at 0 to Crt at 6.
    /// </summary>
    [Serializable]
    public enum Severity
    {
        /// <summary>
        /// unknown
        /// </summary>
        N_A = 0,

        /// <summary>
        /// profiling information (very delicate)
        /// </summary>
        Prf = 1,
        
        /// <summary>
        /// debug information
        /// </summary>
        Dbg = 2,

        /// <summary>
        /// general info
        /// </summary>
        Inf = 3,

        Wrn = 4,

        Err = 5,

        Crt = 6,

        Error = Err,
        error = Err
    };

    public interface ILogImpl
    {
        void Start(string path);
        void Stop();
        void WriteLine(Severity severity, string format, params object[] args);
    }
}
