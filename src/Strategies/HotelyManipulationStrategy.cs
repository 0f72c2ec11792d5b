/*
 * Scrolls categories sideways from touch the same way GridManipulationStrategy does, except that
 * it steps by each container's ActualHeight and places index i at X = -i × height.
 * ManipulationStarting records the origin, and ManipulationDelta moves the shared transform and
 * previews the neighbour past a quarter-height threshold. ManipulationCompleted settles the index
 * through ScrollToIndex. HasMoved turns true only when both axes pass the tap tolerance, and small
 * movements still move the strip. Nothing here sets up the transform lazily, so Initialize must
 * have found a container before any touch or scroll arrives.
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
	public class HotelyManipulationStrategy : AbstractManipulationStrategy
	{
		/// <summary>
		/// Visual of the current category, looked up at touch-down, which receives HasMoved.
		/// </summary>
		private CategoryView _currentCategory;
		private bool _isAnimating;
		private TranslateTransform _translate;
		private double _originTranslate;
		private double _threshold;
		private int _currentIndex;
		private bool _horizontalMove;
		/// <summary>
		/// Height of the current category's container, used as the horizontal step between
		/// categories.
		/// </summary>
		private double _offset;

		public override void Initialize(LauncherViewModel data, ItemsControl categoriesControl)
		{
			if (!IsInitialized)
			{
				base.Initialize(data, categoriesControl);

				var panel = ItemsControl.ItemContainerGenerator.ContainerFromItem(Data.CurrentCategory) as FrameworkElement;

				// _translate is created only past this point, and the handlers below depend on it.
				if (panel == null)
					return;

				_translate = new TranslateTransform(0, 360);

				_offset = panel.ActualHeight;

				// A container 600 high gives a threshold of 150.
				_threshold = _offset / 4;

				// ScrollToIndex replaces Children[0] of this group.
				ItemsControl.RenderTransform = new TransformGroup();
				(ItemsControl.RenderTransform as TransformGroup).Children.Add(_translate);
			}
		}

		public override void ManipulationDelta(ManipulationDeltaEventArgs e)
		{
			// Ignores any single step whose squared length exceeds 15000, about 122 units.
			if (e.DeltaManipulation.Translation.LengthSquared > 15000)
				return;

			// Counts as moved only when both axes exceed the tap tolerance. Otherwise HasMoved is
			// cleared, but with no early return the step can still move the strip below.
			if (Math.Abs(e.CumulativeManipulation.Translation.X) > DataWrapper.TapTolerance && Math.Abs(e.CumulativeManipulation.Translation.Y) > DataWrapper.TapTolerance)
			{
				if (_currentCategory != null)
					_currentCategory.HasMoved = true;
			}
			else if (_currentCategory != null)
				_currentCategory.HasMoved = false;

			if (_isAnimating)
			{
				// Swallows deltas while a snap animation runs.
				e.Handled = true;
				return;
			}

			if (Math.Abs(e.DeltaManipulation.Translation.X) > Math.Abs(e.DeltaManipulation.Translation.Y))
			{
				var currCat = Data.CurrentCategory;

				if (currCat != null)
				{
					// The flags are queued to the dispatcher and applied after this handler
					// returns.
					Parallel.For(0, currCat.Applications.Count, index =>
					{
                            Application.Current.Dispatcher.InvokeAsync(() =>
						{
							currCat.Applications[index].IsManipulated = true;
						});
					});

					_translate.X += e.DeltaManipulation.Translation.X;

					// Past the threshold to the right this previews the previous category, and
					// past it to the left the next one. Inside it, stray selections are cleared.
					// The index itself changes only on release.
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
			if (!_isAnimating)
			{
				e.ManipulationContainer = Application.Current.MainWindow;
				// Reads _translate directly, so Initialize must already have created it.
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
						// At index 3 with a threshold of 150, a release 200 to the right scrolls
						// to 2; ScrollToIndex clamps targets that fall out of range.
						var currentCat = Data.Categories.IndexOf(Data.CurrentCategory);

						if (_translate.X - _originTranslate > _threshold)
							ScrollToIndex(currentCat - 1);
						else if (_translate.X - _originTranslate < -_threshold)
							ScrollToIndex(currentCat + 1);
						else
							ScrollToIndex(currentCat);

						// Clears the flags set during the drag on the apps of the category that
						// was current before the scroll.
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
			// Start point for the animation; _translate must already exist here.
			var initTranslate = _translate.Clone();

			if (Data.Categories != null)
			{
				index = Math.Min(Math.Max(0, index), Data.Categories.Count - 1);

				// With a height of 600, index 2 gives X = -1200.
				_translate = new TranslateTransform(0 - index * _offset, 180);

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

			// The completion callback clears the flag after the 0.5-second ease-out, and until
			// then gestures are ignored.
			_isAnimating = true;
			UI.AnimateTranslation(initTranslate, _translate, 0.5, new QuarticEase() { EasingMode = EasingMode.EaseOut }, ItemsControl, () =>
			{
				_isAnimating = false;
			});

			_currentIndex = index;

			OnCheckArrowRequested();
		}

		public override void Dispose()
		{
			Data = null;
			ItemsControl = null;
			_translate = null;
			_currentCategory = null;
		}
	}
}
