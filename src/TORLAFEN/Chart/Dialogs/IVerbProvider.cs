/*
 * Disposable component that exposes a name and a sequence of DesignerVerbExt items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TORLAFEN.Chart.Dialogs
{
    public interface IVerbProvider : IComponent, IDisposable
    {
        IEnumerable<DesignerVerbExt> Verbs { get; }
        string Name { get; }
    }
}
