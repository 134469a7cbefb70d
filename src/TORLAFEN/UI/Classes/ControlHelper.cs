using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORLAFEN.UI.Classes
{
  public static class ControlHelper
  {
    /// <summary>
    /// Gets a value indicating whether the spcified component is not in design mode
    /// and not just in runtime mode but the complete application is running.
    /// </summary>
    /// <param name="component">The component to check for.</param>
    /// <returns>
    /// <value>true</value> if the given component is running in live runtime mode; otherwise <value>false</value>.
    /// </returns>
    public static bool IsInRuntimeMode(this IComponent component)
    {
      return !IsInDesignMode(component);
    }

    /// <summary>
    /// Gets a value indicating whether the specified component is in design mode.
    /// </summary>
    /// <param name="component">The component to check for.</param>
    /// <returns>
    /// <value>true</value> if the given component is in design mode; otherwise <value>false</value>.
    /// </returns>
    public static bool IsInDesignMode(IComponent component)
    {
      bool designMode = false;

      if (component != null)
      {
        // Without a site, the parent chain is walked until a sited ancestor is found; no ancestor
        // gives false.
        ISite site = component.Site;
        if (site != null)
          designMode = site.DesignMode;
        else
        {
          var control = component as Control;
          if (control != null)
            designMode = IsInDesignMode(control.Parent);
        }
      }

      return designMode;
    }

    /// <summary>
    /// Determines whether running in tracker design mode. 
    /// </summary>
    /// <returns>
    /// <c>true</c> if it's in tracker design mode; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsTDM()
    {
      var name = System.Reflection.Assembly.GetEntryAssembly().GetName();
      // Matches on both entry assembly name and its public key token in lower case hex without
      // dashes.
      return name.Name == "TDM" &&
             BitConverter.ToString(name.GetPublicKeyToken()).Replace("-", "").ToLower() == "b6b45f27e2749b17";
    }
  }
}
