using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// Plugins are read from the registry keys Plugins names; one signed with the program's key
    /// (the sample plugin) loads, the same plugin signed with another key is refused. The check
    /// compares with the entry assembly's key, so the plugins load in a domain whose entry
    /// assembly carries the program's key (tests/PluginHost).
    /// </summary>
    public class PluginTests
    {
        static void Register(RegistryKey plugins, int clientId, string name, string entry, string folder)
        {
            using (RegistryKey plugin = plugins.CreateSubKey(clientId.ToString()))
            {
                plugin.SetValue("name", name);
                plugin.SetValue("InstallPath", folder);
                plugin.SetValue("entry", entry);
                plugin.SetValue("version", "1.0.0.0");
            }
        }

        [Fact]
        public void PluginWithTheProgramsKeyLoadsAndAForeignOneIsRefused()
        {
            string shortType = "PluginTest " + Guid.NewGuid().ToString("N");
            string root = @"SOFTWARE\TORLAFEN\" + shortType;
            string folder = Path.GetDirectoryName(typeof(PluginTests).Assembly.Location);
            try
            {
                using (RegistryKey plugins = Registry.CurrentUser.CreateSubKey(root + @"\Plugins"))
                {
                    Register(plugins, 101, "Sample Plugin", "SamplePlugin.dll", folder);
                    Register(plugins, 102, "Foreign Plugin", "ForeignPlugin.dll", folder);
                    plugins.Flush();
                }

                AppDomain domain = AppDomain.CreateDomain("PluginHost", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    domain.ExecuteAssembly(Path.Combine(folder, "PluginHost.exe"), new[] { shortType });

                    Assert.Equal(new[] { "SamplePlugin" }, (string[])domain.GetData("plugins"));
                }
                finally
                {
                    AppDomain.Unload(domain);
                }
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(root, false);
            }
        }
    }
}
