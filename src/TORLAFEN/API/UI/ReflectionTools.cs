/*
 * Lists the names of a type's public properties in sorted order.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
    public static class ReflectionTools
    {
        /// <summary>
        /// GetProperties with no flags returns public instance and static properties; names are
        /// sorted with the default string comparison.
        /// </summary>
        public static string[] GetProperties(Type type)
        {
            List<string> properties = new List<string>();
            foreach (var p in type.GetProperties())
            {
                properties.Add(p.Name);
            }
            properties.Sort();
            return properties.ToArray();
        }
    }
}
