using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Norbezo.Extensions;
using Norbezo.Models;
using Norbezo.Utils;
using Launcher.Core.DataManagers;
using Launcher.Core.ViewModels;
using Launcher.Core.ViewModels.MainScreens;
using Launcher.Core.Views.UiElements;

namespace Launcher.Core.Strategies
{
    /// <summary>
    /// Categories stacked vertically: vertical swipes move the whole list by one category height,
    /// horizontal swipes are forwarded to the current category's loop panel.
    /// </summary>
    public class LineManipulationStrategy : AbstractManipulationStrategy
    {
        #region Fields

        /// <summary>
        /// Translation threshold - a quarter of the size of the last view will result to switch categories.
        /// </summary>
        private double _threshold;

        /// <summary>
        /// Original translation.
        /// </summary>
        private double _originTranslate;

        /// <summary>
        /// Indicates whether view is being switched.
        /// </summary>
        private bool _isAnimating;

        /// <summary>
        /// Current category index.
        /// </summary>
        private int _currentIndex;

        /// <summary>
        /// Indicates whether horizontal move for applications is in progress.
        /// </summary>
        private bool _horizontalMove;

        /// <summary>
        /// Distance to traverse.
        /// </summary>
        private double _offset;

        private TranslateTransform _translate;
        private CategoryView _currentCategory;

        #endregion

        #region Implementations

        #region Initialize

        /// <summary>
        /// Needs the current category's container to be generated; if it is not realized yet, the
        /// method returns with no transform, ScrollToIndex then does nothing because _translate
        /// is null, and the first touch initializes again.
        /// </summary>
        public override void Initialize(LauncherViewModel data, ItemsControl categoriesControl)
        {
            if (!IsInitialized)
            {
                base.Initialize(data, categoriesControl);

                //Item height
                var uiElement = ItemsControl.ItemContainerGenerator.ContainerFromItem(Data.CurrentCategory) as FrameworkElement;
                if (uiElement == null) return;

                //Manipulation and ManipulationInertia
                _translate = new TranslateTransform(0, 360);
                // One category height is the step per index; a quarter of it is the switch
                // threshold, e.g. 400 px high gives a 100 px threshold.
                _offset = uiElement.ActualHeight;
                _threshold = _offset / 4;
                // Replaces any existing render transform; ScrollToIndex later swaps Children[0],
                // so the translate must stay the first child.
                ItemsControl.RenderTransform = new TransformGroup();
                ((TransformGroup)ItemsControl.RenderTransform).Children.Add(_translate);
            }
        }

        #endregion


        #region Manipulation

        //manipulation Delta on ItemsControl
        public override void ManipulationDelta(ManipulationDeltaEventArgs e)
        {
            //not for too big translations
            if (e.DeltaManipulation.Translation.LengthSquared > 15000)
                return;

            //do not allow interference during animation
            if (_isAnimating)
                return;

            //indicate has moved so the touch will not launch the app
            if (Math.Abs(e.CumulativeManipulation.Translation.X) > DataWrapper.TapTolerance &&
                Math.Abs(e.CumulativeManipulation.Translation.Y) > DataWrapper.TapTolerance)
            {
                // HasMoved only becomes true when both axes pass the tolerance, so a purely
                // vertical or horizontal drag still counts as not moved here.
                if (_currentCategory != null)
                    _currentCategory.HasMoved = true;
            }
            else
            {
                if (_currentCategory != null)
                    _currentCategory.HasMoved = false;
            }

            //if we are swiping in a category, allow horizontal move
            if (_horizontalMove)
            {
                // Once a horizontal move is latched, only deltas that are mostly horizontal go to
                // the panel; a mostly vertical delta falls through to the vertical handling below.
                if (Math.Abs(e.DeltaManipulation.Translation.X) > Math.Abs(e.DeltaManipulation.Translation.Y))
                {
                    if (Data.CurrentCategory != null)
                    {
                        // Flags the current category's applications, the ones reset on completion, as
                        // being manipulated.
                        Parallel.ForEach(Data.CurrentCategory.Applications, application => application.IsManipulated = true);
                    }
                    if (_currentCategory != null)
                    {
                        _currentCategory.LoopPanel_OnManipulationDelta(_currentCategory.LoopPanel, e);
                    }
                    e.Handled = true;
                    return;
                }
            }

            //but only if we are swiping mostly vertically
            if (Math.Abs(e.CumulativeManipulation.Translation.X) < Math.Abs(e.CumulativeManipulation.Translation.Y))
            {
                // Decided on the cumulative translation, so a swipe that turns mostly vertical
                // drops the horizontal latch.
                _horizontalMove = false;
                //move the categories
                CategoryViewModel tempCategory = Data.CurrentCategory;
                if (tempCategory != null)
                {
                    if (Math.Abs(e.DeltaManipulation.Translation.X) > DataWrapper.TapTolerance ||
                        Math.Abs(e.DeltaManipulation.Translation.Y) > DataWrapper.TapTolerance)
                        Parallel.ForEach(tempCategory.Applications, app => app.IsManipulated = true);

                    _translate.Y += e.DeltaManipulation.Translation.Y;

                    // Selection only previews the neighbour while dragging; the actual category
                    // switch happens in ManipulationCompleted through ScrollToIndex.
                    if ((_translate.Y - _originTranslate > _threshold) && (_currentIndex > 0))
                    {
                        //select previous category
                        tempCategory.SelectionState = ESelectionState.NotSelected;
                        Data.Categories[_currentIndex - 1].SelectionState = ESelectionState.Selected;
                    }
                    else if ((_translate.Y - _originTranslate < -_threshold) && (_currentIndex < Data.Categories.Count - 1))
                    {
                        //select next category
                        tempCategory.SelectionState = ESelectionState.NotSelected;
                        Data.Categories[_currentIndex + 1].SelectionState = ESelectionState.Selected;
                    }
                    else
                    {
                        // Unselecting runs on the dispatcher, so it may land after tempCategory is
                        // reselected below; the check against tempCategory keeps it from being
                        // unselected.
                        Parallel.For(0, Data.Categories.Count, index =>
                        {
                            Application.Current.Dispatcher.InvokeAsync(() =>
                            {
                                var category = Data.Categories[index];
                                if (category.SelectionState == ESelectionState.Selected &&
                                    category != tempCategory)
                                {
                                    //unselect others
                                    category.SelectionState = ESelectionState.NotSelected;
                                }
                            });
                        });

                        //reselect current
                        tempCategory.SelectionState = ESelectionState.Selected;
                    }
                }
                e.Handled = true;
            }
            else
            {
                if (_currentCategory != null)
                {
                    //since we are swiping mostly horizontally, remember it for the next moves
                    _horizontalMove = true;
                    CategoryViewModel tempCategory = Data.CurrentCategory;
                    if (tempCategory != null)
                    {
                        Parallel.ForEach(tempCategory.Applications, app => app.IsManipulated = true);
                    }
                    // Passes the category view itself as sender, unlike the other calls that pass
                    // its LoopPanel.
                    _currentCategory.LoopPanel_OnManipulationDelta(_currentCategory, e);
                    e.Handled = true;
                }
            }
        }


        //manipulation starting
        public override void ManipulationStarting(ManipulationStartingEventArgs e)
        {
            // Initialize stopped before the transform when the current category had no container
            // yet; the first touch sets it up. Without categories there is nothing to move.
            if (_translate == null && Data != null)
            {
                Initialize(Data, ItemsControl);
                ScrollToIndex(Data.Categories.IndexOf(Data.CurrentCategory));
            }

            //do not allow interferences during animation
            if (_isAnimating || _translate == null)
            {
                // Cancelling here keeps a new gesture from fighting the running scroll animation.
                e.Cancel();
                return;
            }

            //init starting values (origin)
            e.ManipulationContainer = Application.Current.MainWindow;

            // Origin and index are taken per gesture; all threshold comparisons measure from these
            // values.
            _originTranslate = _translate.Y;
            _currentIndex = Data.Categories.IndexOf(Data.CurrentCategory);
            _horizontalMove = false;
            //Get Category View
            _currentCategory = UI.GetChildOfType<CategoryView>(ItemsControl.ItemContainerGenerator.ContainerFromItem(Data.CurrentCategory));
            if (_currentCategory != null)
            {
                _currentCategory.LoopPanel_OnManipulationStarting(_currentCategory.LoopPanel, e);
            }
            e.Handled = true;
        }

        //manipulation inertia
        public override void ManipulationInertia(ManipulationInertiaStartingEventArgs e)
        {
            //do not allow interferences during animation
            if (_isAnimating)
                return;
            if (_currentCategory != null)
            {
                _currentCategory.LoopPanel_OnManipulationInertiaStarting(_currentCategory.LoopPanel, e);
            }
        }
        #endregion Manipulation

        #region ManipulationCompletion
        //manipulation complete
        public override void ManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            //do not allow interferences during animation
            if (_isAnimating)
                return;

            //start app
            if (_currentCategory != null && !_currentCategory.HasMoved && Data.CurrentCategory != null)
            {
                foreach (var application in Data.CurrentCategory.Applications)
                {
                    application.IsManipulated = false;
                }
                // Launch only on a tap that ends over the current application's container,
                // measured in the manipulation container's coordinates.
                if (_currentCategory.ViewModel == Data.CurrentCategory && e.TotalManipulation.IsTap())
                {
                    double x = e.ManipulationOrigin.X, y = e.ManipulationOrigin.Y;
                    var uiElement =
                        _currentCategory.ApplicationsItemsControl.ItemContainerGenerator.ContainerFromItem(
                                                           Data.CurrentCategory.CurrentApplication) as FrameworkElement;
                    if (uiElement != null)
                    {
                        var rect = uiElement.TransformToVisual(e.ManipulationContainer as Visual).
                                           TransformBounds(new Rect(0, 0, uiElement.ActualWidth, uiElement.ActualHeight));
                        if (x >= rect.Left && x <= rect.Right && y >= rect.Top && y <= rect.Bottom)
                        {
                            if (Data.CurrentCategory.CurrentApplication.LineTouchUpCommand != null)
                                Data.CurrentCategory.CurrentApplication.LineTouchUpCommand.Execute(null);
                        }
                    }
                }
            }

            // A horizontal gesture ends in the loop panel and never scrolls categories.
            if (_horizontalMove)
            {
                if (_currentCategory != null)
                {
                    _currentCategory.LoopPanel_OnManipulationCompleted(_currentCategory.LoopPanel, e);
                }
                e.Handled = true;
                return;
            }

            //move the container
            if ((Math.Abs(_translate.X - _originTranslate) > 0.1) || (Math.Abs(_translate.Y - _originTranslate) > 0.1))
            {
                if (Data.Categories != null && Data.CurrentCategory != null)
                {
                    //find old category index
                    var oldIndex = Data.Categories.IndexOf(Data.CurrentCategory);

                    // Same quarter-height rule as during the drag; anything smaller snaps back to
                    // the current category.
                    if (_translate.Y - _originTranslate > _threshold)
                        //go to anterior cat
                        ScrollToIndex(oldIndex - 1);
                    else if (_translate.Y - _originTranslate < -_threshold)
                        //go to next cat
                        ScrollToIndex(oldIndex + 1);
                    else
                        //reselect the current one
                        ScrollToIndex(oldIndex);
                }
            }
        }

        #endregion

        #region ScrollTo
        //figure out next position
        public override void ScrollToIndex(int index)
        {
            // Null until Initialize found a container, or after Dispose.
            if (_translate == null) return;

            //init animation
            TranslateTransform oldTranslate = _translate.Clone();

            if (Data.Categories != null)
            {
                //calculate new translate
                index = Math.Min(Math.Max(0, index), Data.Categories.Count - 1);
                // Index is clamped first; the target Y is 360 minus index times the category
                // height, e.g. index 2 with 400 px gives -440.
                _translate = new TranslateTransform(0, 360 - index * _offset);
                ((TransformGroup)ItemsControl.RenderTransform).Children[0] = _translate;

                //Reset state of current category
                if (Data.CurrentCategory != null)
                    Data.CurrentCategory.SelectionState = ESelectionState.NotSelected;

                //Disable current Category
                if (Data.CurrentCategory != null)
                {
                    // Old category is disabled before CurrentCategory changes, and the new one
                    // enabled after.
                    Data.CurrentCategory.Disable();
                }

                //Set the new category into ViewModel
                Data.CurrentCategory = Data.Categories[index];

                //Select and Enable the new category
                if (Data.CurrentCategory != null)
                {
                    Data.CurrentCategory.Enable();
                }
            }

            //Select new category
            if (Data.CurrentCategory != null)
                Data.CurrentCategory.SelectionState = ESelectionState.Selected;

            //animate
            _isAnimating = true;
            // Animates from the cloned old position; _isAnimating blocks all gesture handlers
            // until the 0.5 s animation's callback clears it.
            UI.AnimateTranslation(oldTranslate, _translate, 0.5,
                                  new QuarticEase { EasingMode = EasingMode.EaseOut },
                                  ItemsControl,
                                  () => _isAnimating = false);

            OnCheckArrowRequested();
        }
        #endregion
        #endregion Implementation

        /// <summary>
        /// Does not call the base, so IsInitialized is left as is.
        /// </summary>
        public override void Dispose()
        {
            Data = null;
            ItemsControl = null;
            _translate = null;
            _currentCategory = null;
        }
    }
}
