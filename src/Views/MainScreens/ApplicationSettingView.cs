/*
 * A settings view that loads its view model's data once loaded. A tap or left click on the
 * template's "HitBox" rectangle, or on the scroll viewer inside "ApplicationList", clears keyboard
 * focus and the editor's current application. The scroll viewer can only be found at ContextIdle
 * priority, after the list has built its own visual tree, and it also swallows manipulation
 * boundary feedback. Unloading disposes the view: it unhooks handlers, detaches both lists'
 * sources and transforms, and clears the DataContext. Dispose does this only when called on the
 * control's dispatcher thread.
 */
namespace Launcher.Core.Views.MainScreens
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Norbezo.Utils;
    using Norbezo.UiElements.DataLists;
    using ViewModels.MainScreens;
    using Application = System.Windows.Application;
    using Rectangle = System.Windows.Shapes.Rectangle;

    

    public class ApplicationSettingView : Control, System.IDisposable
    {

        private Rectangle _hitBox;
        private ScrollViewer _scrollViewer;
        private ItemsList _applicationList;
        private ItemsList _categoriesList;

        public ApplicationSettingViewModel ViewModel
        {
            get
            {
                // A direct cast: a DataContext of another type throws, while a null DataContext
                // gives null.
                return (ApplicationSettingViewModel) DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

        static ApplicationSettingView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ApplicationSettingView),
                new FrameworkPropertyMetadata(typeof(ApplicationSettingView)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Queued at Loaded priority, so GetData runs once the template is in the tree. The
            // lambda reads ViewModel at that point, so DataContext must be set by then.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
            {
                ViewModel.GetData();
            }));

            Unloaded += OnUnloaded;

            _hitBox = Template.FindName("HitBox", this) as Rectangle;

            if (_hitBox != null)
            {
                // Touch release and mouse release reach the same handler, so deselecting works
                // with either input.
                _hitBox.TouchUp += (sender, args) => HitBox_OnTouchUp();
                _hitBox.MouseLeftButtonUp += (sender, args) => HitBox_OnTouchUp();
            }

            var applicationList = Template.FindName("ApplicationList", this) as ItemsList;
            if (applicationList != null)
            {
                // ContextIdle runs after layout and rendering, by which time the ItemsList has
                // built its template and its ScrollViewer child can be found.
                applicationList.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new System.Action(() =>
                {
                    _scrollViewer = UI.GetChildOfType<ScrollViewer>(applicationList);

                    if (_scrollViewer != null)
                    {
                        // With a null background the viewer's empty areas are not hit-testable, so
                        // taps there reach the elements beneath it.
                        _scrollViewer.Background = null;
                        _scrollViewer.TouchUp += (sender, args) => HitBox_OnTouchUp();
                        _scrollViewer.MouseLeftButtonUp += (sender, args) => HitBox_OnTouchUp();
                        // Hooked here and removed in Dispose, which is why _scrollViewer is kept
                        // as a field.
                        _scrollViewer.ManipulationBoundaryFeedback += UIElement_OnManipulationBoundaryFeedback;
                    }
                }));
            }

            // The same element as the local above; the field keeps it so Dispose can detach it.
            _applicationList = Template.FindName("ApplicationList", this) as ItemsList;
            _categoriesList = Template.FindName("CategoriesList", this) as ItemsList;
        }

        private void HitBox_OnTouchUp()
        {
            // Focus is cleared through the application dispatcher at Render priority, after the
            // current input event is handled, so a focused text box loses focus.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new System.Action(Keyboard.ClearFocus));
            // Clearing the editor's current application deselects whatever was being edited.
            ViewModel.EditorViewModel.CurrentApplication = null;
        }

        private void UIElement_OnManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled suppresses WPF's default feedback, which moves the window
            // when a pan runs past the end of the scroll content.
            e.Handled = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Dispose();
        }

        public void Dispose()
        {
            Unloaded -= OnUnloaded;
            // The cleanup runs only on the dispatcher's thread; called from any other thread,
            // nothing is released.
            if (Dispatcher.CheckAccess())
            {
                // CurrentThread == UI Thread
                Dispatcher.Invoke(new System.Action(() =>
                {
                    // The list's scroll viewer may not exist yet if the view unloads before the
                    // ContextIdle lookup ran.
                    if (_scrollViewer != null)
                    {
                        _scrollViewer.ManipulationBoundaryFeedback -= UIElement_OnManipulationBoundaryFeedback;
                    }

                    if (_applicationList != null)
                    {
                        // Dropping the transform and ItemsSource detaches each list from its
                        // collection, so it no longer holds the items.
                        _applicationList.RenderTransform = null;
                        _applicationList.ItemsSource = null;
                    }
                    _applicationList = null;

                    if (_categoriesList != null)
                    {
                        _categoriesList.RenderTransform = null;
                        _categoriesList.ItemsSource = null;
                    }
                    _categoriesList = null;
                    // Clearing DataContext detaches every binding in the template from the view
                    // model.
                    ViewModel = null;
                }));
            }
        }
    }
}
