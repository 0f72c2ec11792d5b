/*
 * Defines a named, closable region, and a container holding regions plus the current one.
 */
using System;
using System.Collections.ObjectModel;
using Norbezo.ViewModels;

namespace Launcher.Core.Models
{
    public interface IRegion
    {
        String Name { get; set; }
        void Close();
    }

    public interface IContainer
    {
        ObservableCollection<IRegion> Regions { get; set; }
        IRegion CurrentRegion { get; set; }
    }
}
