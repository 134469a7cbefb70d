/*
 * Returns the version of the process's entry assembly as the text produced by Version.ToString.
 */
using System;
using System.Reflection;


namespace TORLAFEN.API.UI
{
    public class GetCurrentVersion : IGetCurrentVersion
    {
        public string Get()
        {
            return Assembly.GetEntryAssembly().GetName().Version.ToString();
        }
    }
}
