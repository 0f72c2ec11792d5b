/*
 * Defines a swappable touch handler for the launcher. Initialize gives it the view model and the
 * categories control. It then receives manipulation events from start through inertia to
 * completion. It can scroll to an index and raise CheckArrowRequested.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Launcher.Core.ViewModels.MainScreens;
using System.Windows.Media.Media3D;

namespace Launcher.Core.Strategies
{
    public interface IManipulationStrategy
    {
        LauncherViewModel Data { get; set; }

        event EventHandler CheckArrowRequested;

        void Initialize(LauncherViewModel data, ItemsControl categoriesControl);

        void ManipulationDelta(ManipulationDeltaEventArgs e);

        void ManipulationStarting(ManipulationStartingEventArgs e);

        void ManipulationInertia(ManipulationInertiaStartingEventArgs e);

        void ManipulationCompleted(ManipulationCompletedEventArgs e);

        void ScrollToIndex(int i); 

        void Dispose();
    }
}
