/*
 * Base for the touch-manipulation strategies. It holds the launcher view model and the
 * ItemsControl being moved, declares the manipulation handlers that subclasses implement, and
 * raises CheckArrowRequested for listeners.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Launcher.Core.ViewModels.MainScreens;

namespace Launcher.Core.Strategies
{
    public abstract class AbstractManipulationStrategy : IManipulationStrategy
    {
        //callback
        public event EventHandler CheckArrowRequested;

        protected virtual void OnCheckArrowRequested()
        {
            EventHandler handler = CheckArrowRequested;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public LauncherViewModel Data { get; set; }
        public ItemsControl ItemsControl { get; set; }
        public bool IsInitialized { get; set; }
        public abstract void ManipulationDelta(ManipulationDeltaEventArgs e);
        public abstract void ManipulationStarting(ManipulationStartingEventArgs e);
        public abstract void ManipulationInertia(ManipulationInertiaStartingEventArgs e);
        public abstract void ManipulationCompleted(ManipulationCompletedEventArgs e);
        public abstract void ScrollToIndex(int i);

        public virtual void Initialize(LauncherViewModel data, ItemsControl categoriesControl)
        {
            // Data and control are stored only while IsInitialized is false. Nothing here sets it
            // to true, so a subclass must do that if repeated calls should be ignored.
            if (!IsInitialized)
            {
                Data = data;
                ItemsControl = categoriesControl;
            }
        }

        public virtual void Dispose()
        {
            // Only the flag is cleared; Data and ItemsControl stay set unless an override clears
            // them.
            IsInitialized = false;
        }
    }
}
