using System.Reflection;

namespace TORLAFEN
{
    /// <summary>
    /// The assembly the process was started from; where there is none (a host that loads the
    /// program), the assembly of this library.
    /// </summary>
    public class AssemblyInfo
    {
        public Assembly Assembly { get; private set; }

        public static AssemblyInfo GetEntryAssemblyInfo()
        {
            return new AssemblyInfo { Assembly = Assembly.GetEntryAssembly() ?? typeof(AssemblyInfo).Assembly };
        }
    }
}
