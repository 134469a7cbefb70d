using System.Diagnostics;
using System.Reflection;

namespace TORLAFEN
{
    /// <summary>
    /// Build facts of the assembly the process was started from; where there is none (a host that
    /// loads the program), of this library.
    /// </summary>
    public class AssemblyInfo
    {
        public Assembly Assembly { get; private set; }

        public static AssemblyInfo GetEntryAssemblyInfo()
        {
            return new AssemblyInfo { Assembly = Assembly.GetEntryAssembly() ?? typeof(AssemblyInfo).Assembly };
        }

        private DebuggableAttribute Debuggable
        {
            get { return Assembly.GetCustomAttribute<DebuggableAttribute>(); }
        }

        /// <summary>Debug when the JIT optimizer was turned off at build time, else Release.</summary>
        public string BuildType
        {
            get { return Debuggable != null && Debuggable.IsJITOptimizerDisabled ? "Debug" : "Release"; }
        }

        /// <summary>Whether the build keeps the tracking information a debugger needs.</summary>
        public bool DebugOutput
        {
            get { return Debuggable != null && Debuggable.IsJITTrackingEnabled; }
        }

        public ProcessorArchitecture ProcessorArchitecture
        {
            get { return Assembly.GetName().ProcessorArchitecture; }
        }

        public System.Version Version
        {
            get { return Assembly.GetName().Version; }
        }
    }
}
