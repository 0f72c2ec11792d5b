/*
 * The launcher's main screen: a clock, category and application arrow buttons, and a list or grid
 * of categories whose touch manipulation is passed to an IManipulationStrategy. OnApplyTemplate
 * tears down any earlier setup, then finds the template parts and starts a one-second clock timer.
 * It queues ViewModel.Load at Render priority and picks the categories panel and strategy by which
 * template part exists. At Loaded priority it sets up the strategy on the current category and
 * wires navigation and visual-state events. Unloading stashes the view model and disposes; a later
 * Loaded restores it and reruns OnApplyTemplate.
 */
namespace Launcher.Core.Views.MainScreens
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Norbezo.Models;
    using Helpers;
    using Models;
    using Strategies;
    using UiElements.Buttons;
    using ViewModels.MainScreens;
    using ManipulationDeltaEventArgs = System.Windows.Input.ManipulationDeltaEventArgs;

    public class LauncherView : Control, System.IDisposable
    {
        /// <summary>
        /// Refreshes the clock each second. Unsubscribe stops the previous timer before each
        /// OnApplyTemplate creates a new one.
        /// </summary>
        private DispatcherTimer _dateTimer;

        private TextBlock _dateText;

        private NavCategoryBtn _catNavUp;
        private NavCategoryBtn _catNavDown;
        private NavAppBtn _appNavLeft;
        private NavAppBtn _appNavRight;
        /// <summary>
        /// The panel whose four manipulation events feed the strategy; Unsubscribe and Dispose
        /// unhook the same four handlers.
        /// </summary>
        private Panel _categoriesPanel;
        private ItemsControl _categoriesControl;

        /// <summary>
        /// A line strategy for the "CategoriesListCanevas" panel, and a grid strategy for the grid
        /// or hotel panels.
        /// </summary>
        private IManipulationStrategy _strategy;

        /// <summary>
        /// The view model that Dispose released when the view was unloaded, for a later reload.
        /// </summary>
        private LauncherViewModel _unloadedViewModel;

        public LauncherViewModel ViewModel
        {
            // Uses as, so a DataContext of another type reads as null instead of throwing.
            get { return DataContext as LauncherViewModel; }
            set { DataContext = value; }
        }

        static LauncherView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LauncherView), new FrameworkPropertyMetadata(typeof(LauncherView)));

        }

        public LauncherView()
        {
            // Subscribed in the constructor so every load is seen. The first load returns early,
            // because nothing has been stashed yet.
            Loaded += OnLoaded;
        }

        public override void OnApplyTemplate()
        {
            // Clears the previous run's timer, panel handlers, strategy and event links.
            // Reapplying the template, as OnLoaded does, then does not leave two of each.
            Unsubscribe();

            base.OnApplyTemplate();
            _dateText = Template.FindName("DateText", this) as TextBlock;
            // Set at once so the clock shows before the first tick. The template must contain
            // DateText, since there is no null check.
            _dateText.Text = DateTime.Now.ToString("HH:mm");

            _catNavUp = Template.FindName("CatNavUp", this) as NavCategoryBtn;
            _catNavDown = Template.FindName("CatNavDown", this) as NavCategoryBtn;

            _appNavLeft = Template.FindName("AppNavLeft", this) as NavAppBtn;
            _appNavRight = Template.FindName("AppNavRight", this) as NavAppBtn;

            _dateTimer = new DispatcherTimer();
            _dateTimer.Tick += OnDateTimerTick;
            // TimeSpan(0, 0, 0, 1) is days, hours, minutes and seconds, so one second. The "HH:mm"
            // text therefore changes within a second of each new minute.
            _dateTimer.Interval = new TimeSpan(0, 0, 0, 1);
            _dateTimer.Start();
            // Render priority is higher than Loaded, so Load runs before the Loaded-priority
            // callback below that reads CurrentCategory.
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                                                                             {
                                                                                 ViewModel.Load();
                                                                             }));

             _categoriesPanel = Template.FindName("CategoriesListCanevas", this) as Panel;
                    // The line strategy is the default and is replaced only when the list panel is
                    // missing.
                    _strategy = new LineManipulationStrategy();
            if (_categoriesPanel == null)
            {
                _categoriesPanel = Template.FindName("CategoriesGridCanevas", this) as Panel;
                _strategy = new GridManipulationStrategy();
            }
            // With a grid template, the list lookup is null and the grid panel is found, so this
            // branch is skipped. With a hotel template, both lookups are null and the hotel panel
            // gets a grid strategy.
            if (_categoriesPanel == null)
            {
                // Get Hotel
                _categoriesPanel = Template.FindName("CategoriesHotelyCanevas", this) as Panel;
                _strategy = new GridManipulationStrategy();
            }
           // No null check here, so the template must contain one of the three panels.
           _categoriesPanel.ManipulationDelta += OnManipulationDelta;
           _categoriesPanel.ManipulationStarting += OnManipulationStarting;
           _categoriesPanel.ManipulationInertiaStarting += OnManipulationInertia;
           _categoriesPanel.ManipulationCompleted += OnManipulationCompleted;

           // Tries the list, grid and hotel controls in the same order as the panel. Since ??
           // binds more loosely than as, each lookup's typed result is what gets tested.
           _categoriesControl = Template.FindName("CategoriesList", this) as ItemsControl ??
                                Template.FindName("CategoriesGrid", this) as ItemsControl;
           if (_categoriesControl == null)
           {
               // Get hotel
               _categoriesControl = Template.FindName("CategoriesHotely", this) as ItemsControl;
           }
           
           if (_categoriesControl != null)
           {
               // Transforms applied to the control pivot around its centre.
               _categoriesControl.RenderTransformOrigin = new Point(0.5, 0.5);
           }
           
           // Queued at Loaded priority, so Load above has already filled Categories and
           // CurrentCategory.
           Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
            {
                VisualProperties.Instance.VisualStateChanged += OnVisualStateChanged;
                // With no current category, the strategy is never initialized and navigation is
                // not wired. Only the arrows are updated, and CheckArrowVisibility then hides
                // them.
                if (ViewModel.CurrentCategory != null)
                {
                    ViewModel.CurrentCategory.SelectionState = ESelectionState.HighlightedNoFocus;
                    _strategy.Initialize(ViewModel, _categoriesControl);
                    // Scrolls to the current category's position; for example, the third category
                    // gives index 2.
                    _strategy.ScrollToIndex(ViewModel.Categories.IndexOf(ViewModel.CurrentCategory));
                    _strategy.CheckArrowRequested += (sender, args) => CheckArrowVisibility();
                    ViewModel.NavigationRequested += ViewModelOnNavigationRequested;
                }
                CheckArrowVisibility();
            }));

            Unloaded += OnUnloaded;
        }

        private void Unsubscribe()
        {
            if (_strategy != null)
            {
                _strategy.CheckArrowRequested -= (sender, args) => CheckArrowVisibility();
                _strategy.Dispose();
            }
            _strategy = null;

            if (_dateTimer != null)
            {
                _dateTimer.Tick -= OnDateTimerTick;
                _dateTimer.Stop();
            }
            _dateTimer = null;

            if (_categoriesPanel != null)
            {
                _categoriesPanel.ManipulationDelta -= OnManipulationDelta;
                _categoriesPanel.ManipulationStarting -= OnManipulationStarting;
                _categoriesPanel.ManipulationInertiaStarting -= OnManipulationInertia;
                _categoriesPanel.ManipulationCompleted -= OnManipulationCompleted;
            }
            _categoriesPanel = null;
            _categoriesControl = null;
            if (_strategy != null) _strategy.Dispose();
            if (ViewModel != null) ViewModel.NavigationRequested -= ViewModelOnNavigationRequested;
            // Removed without any ViewModel check, so the singleton drops this view even when the
            // DataContext is already gone.
            VisualProperties.Instance.VisualStateChanged -= OnVisualStateChanged;
        }

        private void ViewModelOnNavigationRequested(object sender, int i)
        {
            // The view model passes the category index to show, and the strategy scrolls there.
            _strategy.ScrollToIndex(i);
        }

        private void OnDateTimerTick(object sender, EventArgs eventArgs)
        {
            // "HH:mm" is 24-hour time, so 2:05 pm shows as 14:05.
            _dateText.Text = DateTime.Now.ToString("HH:mm");
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Only a non-null view model is stashed, so an unload that finds the DataContext
            // already cleared keeps the earlier stash.
            if (ViewModel != null)
                _unloadedViewModel = ViewModel;
            // Dispose clears DataContext, so the stash above is the only reference OnLoaded can
            // restore.
            Dispose();
        }

        /// <summary>
        /// A view loaded again after its unload takes its view model back and sets up its clock,
        /// categories and strategy as the template did; Dispose had released them.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // A load with nothing stashed returns here and leaves setup to the normal template
            // application.
            if (_unloadedViewModel == null)
                return;
            // Restored before OnApplyTemplate, whose queued callbacks read ViewModel.
            ViewModel = _unloadedViewModel;
            _unloadedViewModel = null;
            OnApplyTemplate();
            // Dispose set the categories' source to null; clearing it brings the template's binding back.
            if (_categoriesControl != null)
                _categoriesControl.ClearValue(ItemsControl.ItemsSourceProperty);
        }

        /// <summary>
        /// The four manipulation handlers forward to whichever strategy OnApplyTemplate chose. They
        /// are hooked only while a categories panel is set.
        /// </summary>
        private void OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            _strategy.ManipulationCompleted(e);
        }

        private void OnManipulationInertia(object sender, ManipulationInertiaStartingEventArgs e)
        {
            _strategy.ManipulationInertia(e);
        }

        private void OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            _strategy.ManipulationStarting(e);
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            _strategy.ManipulationDelta(e);
        }

        private void OnVisualStateChanged(object sender, EVisualState eVisualState)
        {
            // Queued at Render priority instead of running inside the event. The null checks cover
            // a view that has been disposed by the time the callback runs.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new System.Action(() =>
                                                                                   {
                                                                                       if (ViewModel != null && ViewModel.CurrentCategory != null)
                                                                                       {
                                                                                           // Re-initialize category
                                                                                           ViewModel.CurrentCategory.SelectionState = ESelectionState.HighlightedNoFocus;
                                                                                       }
                                                                                       CheckArrowVisibility();
                                                                                   }));
        }

        private void CheckArrowVisibility()
        {
            // With 4 categories and the third one current, idx is 2 and both category arrows show.
            // With no current category, idx falls back to 0.
            int idx = ViewModel.CurrentCategory != null ? ViewModel.Categories.IndexOf(ViewModel.CurrentCategory):0;
            if (_catNavUp != null)
            {
                // The first category hides the up arrow and the last hides the down arrow, so with
                // a single category both are hidden.
                _catNavUp.Visibility = idx == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
            if (_catNavDown != null)
            {
                _catNavDown.Visibility = idx == ViewModel.Categories.Count - 1 ? Visibility.Collapsed : Visibility.Visible;
            }
            // Without a current category or its applications, every arrow is hidden. The
            // application arrows have no null check, so the template must contain both.
            if (ViewModel.CurrentCategory == null || ViewModel.CurrentCategory.Applications == null)
            {
                _appNavLeft.Visibility = _appNavRight.Visibility = Visibility.Collapsed;
                if (_catNavUp != null && _catNavDown != null)
                {
                    _catNavUp.Visibility = _catNavDown.Visibility = Visibility.Collapsed;
                }
                return;
            }


            // In the Line layout (looping applications) the app arrows show whenever there are two or more applications,
            // since scrolling wraps; otherwise they follow the category position.
            if (VisualProperties.Instance.VisualState == EVisualState.Line)
            {
                _appNavLeft.Visibility = _appNavRight.Visibility = ViewModel.CurrentCategory.Applications.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                
                // Outside the Line layout, the application arrows follow the category index. For
                // example, with 3 categories and idx 0, only the right arrow shows.
                _appNavLeft.Visibility = idx == 0 ? Visibility.Collapsed : Visibility.Visible;
                _appNavRight.Visibility = idx == ViewModel.Categories.Count - 1 ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public void Dispose()
        {
            // Cleanup runs only on the dispatcher's thread, where Invoke runs the action at once.
            if (Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new System.Action(() =>
                                                        {
                                                            if (_categoriesControl != null)
                                                            {
                                                                _categoriesControl.RenderTransform = null;
                                                                // This local null value replaces the template's
                                                                // binding; OnLoaded clears it again.
                                                                _categoriesControl.ItemsSource = null;
                                                            }

                                                            if (_categoriesPanel != null)
                                                            {
                                                                _categoriesPanel.ManipulationDelta -= OnManipulationDelta;
                                                                _categoriesPanel.ManipulationStarting -= OnManipulationStarting;
                                                                _categoriesPanel.ManipulationInertiaStarting -= OnManipulationInertia;
                                                                _categoriesPanel.ManipulationCompleted -= OnManipulationCompleted;
                                                            }
                                                            // Only the control reference is dropped here.
                                                            // _categoriesPanel is kept until Unsubscribe runs at
                                                            // the next OnApplyTemplate.
                                                            _categoriesControl = null;

                                                            // The visual-state handler is removed even when the
                                                            // ViewModel was cleared first, so the singleton keeps no
                                                            // reference to this view.
                                                            if (ViewModel != null)
                                                            {
                                                                ViewModel.NavigationRequested -= ViewModelOnNavigationRequested;
                                                            }
                                                            VisualProperties.Instance.VisualStateChanged -= OnVisualStateChanged;
                                                            // Clearing DataContext here is why OnUnloaded
                                                            // stashes the view model first.
                                                            ViewModel = null;

                                                            if (_dateTimer != null)
                                                            {
                                                                // Stopped and unhooked so the timer no longer
                                                                // updates this view's clock.
                                                                _dateTimer.Stop();
                                                                _dateTimer.Tick -= OnDateTimerTick;
                                                            }
                                                            _dateTimer = null;
                                                        }));
            }
        }

        ~LauncherView()
        {
            Dispose();
        }
    }
}
