/*
 * Drives a sideways-scrolling strip of categories from touch, stepping one container width per
 * category. ManipulationStarting records the strip's X at touch-down. ManipulationDelta moves the
 * shared TranslateTransform with the finger and previews the neighbour that a release would
 * select, using a quarter-width threshold. ManipulationCompleted applies the same threshold to
 * pick the target and hands it to ScrollToIndex, which swaps in a new transform, moves selection
 * and Enable/Disable to the new category, and animates. While that animation runs, _isAnimating
 * keeps new gestures from being set up and swallows deltas.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Launcher.Core.DataManagers;
using Launcher.Core.ViewModels;
using Launcher.Core.ViewModels.MainScreens;
using Launcher.Core.Views.UiElements;
using Norbezo.Utils;
using Norbezo.Models;

namespace Launcher.Core.Strategies
{
	public class GridManipulationStrategy : AbstractManipulationStrategy
	{
		/// <summary>
		/// Visual of the current category, looked up at touch-down; its HasMoved flag records
		/// whether the gesture went past the tap tolerance.
		/// </summary>
		private CategoryView _currentCategory;
		private bool _isAnimating;
		private TranslateTransform _translate;
		private double _originTranslate;
		/// <summary>
		/// Drag distance past which a release moves to a neighbour; a container 800 wide gives 200.
		/// </summary>
		private double _threshold;
		/// <summary>
		/// Written only by ScrollToIndex; the delta preview compares against it.
		/// </summary>
		private int _currentIndex;
		private bool _horizontalMove;
		/// <summary>
		/// Width of the current category's container, used as the horizontal step between
		/// categories.
		/// </summary>
		private double _offset;

		public override void Initialize(LauncherViewModel data, ItemsControl categoriesControl)
		{
			if (!IsInitialized)
			{
				base.Initialize(data, categoriesControl);

				// If no container is realised yet, initialisation stops before _translate is
				// created; the first touch then initialises again.
				var panel = ItemsControl.ItemContainerGenerator.ContainerFromItem(Data.CurrentCategory) as FrameworkElement;

				if (panel == null)
					return;

				_translate = new TranslateTransform(0, 360);

				_offset = panel.ActualWidth;

				_threshold = _offset / 4;

				// The transform goes in a new group because ScrollToIndex replaces Children[0]
				// instead of changing it.
				ItemsControl.RenderTransform = new TransformGroup();
				(ItemsControl.RenderTransform as TransformGroup).Children.Add(_translate);
			}
		}

		public override void ManipulationDelta(ManipulationDeltaEventArgs e)
		{
			// Ignores any single step whose squared length exceeds 15000, about 122 units.
			if (e.DeltaManipulation.Translation.LengthSquared > 15000)
				return;

			if (Math.Abs(e.CumulativeManipulation.Translation.X) > DataWrapper.TapTolerance || Math.Abs(e.CumulativeManipulation.Translation.Y) > DataWrapper.TapTolerance)
			{
				if (_currentCategory != null)
					_currentCategory.HasMoved = true;
			}
			else
			{
				if (_currentCategory != null)
					_currentCategory.HasMoved = false;
				// Unlike the vertical-offset strategy, movement within the tap tolerance on both
				// axes exits early, so small drags never translate the strip.
				return;
			}

			if (_isAnimating)
			{
				// Swallows deltas while a snap animation runs, so the strip is not moved under it.
				e.Handled = true;
				return;
			}

			// Only steps that are mostly horizontal move the strip; mostly vertical ones are left
			// unhandled.
			if (Math.Abs(e.DeltaManipulation.Translation.X) > Math.Abs(e.DeltaManipulation.Translation.Y))
			{
				var currCat = Data.CurrentCategory;

				if (currCat != null)
				{
					// The flags are queued to the dispatcher, so they are applied after this
					// handler returns.
					Parallel.For(0, currCat.Applications.Count, index =>
					{
                          Application.Current.Dispatcher.InvokeAsync(() =>
						{
							currCat.Applications[index].IsManipulated = true;
						});
					});

					_translate.X += e.DeltaManipulation.Translation.X;

					// Only a preview: past the threshold, the neighbour is marked Selected while
					// the index changes on release. With a threshold of 200, an origin of -440 and
					// X now at -200, the drag is 240, so the previous category lights up.
					if ((_translate.X - _originTranslate > _threshold) && 
						_currentIndex > 0)
					{
						currCat.SelectionState = ESelectionState.NotSelected;
						Data.Categories[_currentIndex - 1].SelectionState = ESelectionState.Selected;
					}
					else if ((_translate.X - _originTranslate < -_threshold) && 
						_currentIndex < Data.Categories.Count - 1)
					{
						currCat.SelectionState = ESelectionState.NotSelected;
						Data.Categories[_currentIndex + 1].SelectionState = ESelectionState.Selected;
					}
					else
					{
						// Inside the threshold, any category left Selected by an earlier preview
						// is cleared and the current one is reselected.
						Parallel.For(0, Data.Categories.Count, index =>
						{
                            Application.Current.Dispatcher.InvokeAsync(() =>
						 {
								var cat = Data.Categories[index];

								if (cat.SelectionState == ESelectionState.Selected && cat != currCat)
									cat.SelectionState = ESelectionState.NotSelected;
							});
						});

						currCat.SelectionState = ESelectionState.Selected;
					}
				}

				e.Handled = true;
			}
		}

		public override void ManipulationStarting(ManipulationStartingEventArgs e)
		{
			// Initialize stopped before the transform when the current category had no container
			// yet; the first touch sets it up. Without categories there is nothing to move.
			if (_translate == null && Data != null)
			{
				Initialize(Data, ItemsControl);
				// Snaps the new transform to the current category's position.
				ScrollToIndex(Data.Categories.IndexOf(Data.CurrentCategory));
			}
			if (_translate == null)
			{
				e.Cancel();
				return;
			}

			if (!_isAnimating)
			{
				// Positions are measured against the main window, not the moving strip.
				e.ManipulationContainer = Application.Current.MainWindow;
				_originTranslate = _translate.X;
				_horizontalMove = true;
				_currentCategory = UI.GetChildOfType<CategoryView>(ItemsControl.ItemContainerGenerator.ContainerFromItem(Data.CurrentCategory));
				e.Handled = true;
			}
		}

		public override void ManipulationInertia(ManipulationInertiaStartingEventArgs e)
		{
			e.Handled = true;
		}

		public override void ManipulationCompleted(ManipulationCompletedEventArgs e)
		{
			if (_horizontalMove)
			{
				// A release that moved less than 0.1 units leaves the strip where it is.
				if (Math.Abs(_translate.X - _originTranslate) > 0.1 || Math.Abs(_translate.Y - _originTranslate) > 0.1)
				{
					if (Data.Categories != null && Data.CurrentCategory != null)
					{
						// Index at release. A drag right past the threshold goes back one, left
						// goes forward one, and anything shorter snaps back. ScrollToIndex clamps,
						// so a right drag on the first category stays at 0.
						var currentCat = Data.Categories.IndexOf(Data.CurrentCategory);

						if (_translate.X - _originTranslate > _threshold)
							ScrollToIndex(currentCat - 1);
						else if (_translate.X - _originTranslate < -_threshold)
							ScrollToIndex(currentCat + 1);
						else
							ScrollToIndex(currentCat);

						// Clears the flags on the apps of the category that was current during the
						// drag, which are the ones ManipulationDelta set.
						foreach (var app in Data.Categories[currentCat].Applications)
						{
							app.IsManipulated = false;
						}
					}
				}

				e.Handled = true;
			}
		}

		public override void ScrollToIndex(int index)
		{
			if (_translate == null) return;

			// Start point for the animation, since _translate is replaced below.
			var initTranslate = _translate.Clone();

			if (Data.Categories != null)
			{
				// Clamps the index into range, so -1 becomes 0.
				index = Math.Min(Math.Max(0, index), Data.Categories.Count - 1);

				// With a width of 800, index 2 gives X = 360 - 1600 = -1240.
				_translate = new TranslateTransform(360 - index * _offset, 180);

				(ItemsControl.RenderTransform as TransformGroup).Children[0] = _translate;

				if (Data.CurrentCategory != null)
					Data.CurrentCategory.SelectionState = ESelectionState.NotSelected;

				if (Data.CurrentCategory != null) 
					Data.CurrentCategory.Disable();

				Data.CurrentCategory = Data.Categories[index];

				if (Data.CurrentCategory != null) 
					Data.CurrentCategory.Enable();
			}

			if (Data.CurrentCategory != null)
			    Data.CurrentCategory.SelectionState = ESelectionState.Selected;

			// The completion callback clears the flag after the 0.5-second quartic ease-out.
			_isAnimating = true;
			UI.AnimateTranslation(initTranslate, _translate, 0.5, new QuarticEase() {EasingMode = EasingMode.EaseOut},
				ItemsControl, () => { _isAnimating = false; });

			_currentIndex = index;

			OnCheckArrowRequested();
		}

		public override void Dispose()
		{
			// With Data cleared, ManipulationStarting skips re-initialising and cancels every
			// later gesture.
			Data = null;
			ItemsControl = null;
			_translate = null;
			_currentCategory = null;
		}
	}
}
