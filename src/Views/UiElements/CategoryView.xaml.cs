/*
 * Shows one category's applications in a looping list and a grid, and filters touch manipulation
 * over them. At Loaded priority it makes the first application current. The LoopPanel handlers
 * forward each manipulation event to the looping list and track the cumulative X and Y drag to set
 * HasMoved against the tap tolerance. They slow inertia only for mostly horizontal swipes and
 * reset every application's IsManipulated flag when a gesture ends. Unloading detaches both item
 * sources and drops the view model.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Norbezo.Models;
using Norbezo.UiElements.DataLists;
using Norbezo.UiElements.Panels;
using Launcher.Core.ViewModels;

namespace Launcher.Core.Views.UiElements
{
	public class CategoryView : Control
	{
		public CategoryViewModel ViewModel
		{
			get { return DataContext as CategoryViewModel; }
			set { DataContext = value; }
		}

		static CategoryView()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CategoryView), new FrameworkPropertyMetadata(typeof(CategoryView)));
		}

		public const int Velocity = 400;

		/// <summary>
		/// Absolute cumulative drag of the current gesture: each delta overwrites them and
		/// completion zeroes them, and the inertia handler compares them to recognise a horizontal
		/// swipe.
		/// </summary>
		private double _deltaManipulationX;
		private double _deltaManipulationY;

		public LoopPanel LoopPanel;
		public bool HasMoved = false;
		public LoopingListBox ApplicationsItemsControl;
		private ItemsControl _applicationsGrid;
		

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			Unloaded += OnUnloaded;

			ApplicationsItemsControl = Template.FindName("ApplicationsItemsControl", this) as LoopingListBox;
			_applicationsGrid = Template.FindName("ApplicationsGrid", this) as ItemsControl;

			// Deferred to Loaded priority so the view model is bound first. An empty Applications
			// list leaves no current application.
			this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() => {
			ViewModel.CurrentApplication = ViewModel.Applications.Count > 0 ? ViewModel.Applications[0] : null;
			// The reset runs through Parallel.ForEach, so the IsManipulated setters may execute on
			// thread pool threads rather than the dispatcher.
			Parallel.ForEach(ViewModel.Applications, (ApplicationViewModel app) => { app.IsManipulated = false; });
			}));
		}

		private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
		{
			Dispose();
		}

		public void LoopPanel_OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
		{
			if (ApplicationsItemsControl != null)
				ApplicationsItemsControl.LoopPanel_OnManipulationStarting(sender, e);

			// This is set after forwarding, so the main window is the container whatever the
			// forwarded handler chose, and translations are measured in its coordinates. HasMoved
			// starts false for each new gesture.
			e.ManipulationContainer = System.Windows.Application.Current.MainWindow;
			HasMoved = false;
		}

		public void LoopPanel_OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
		{
			if (ApplicationsItemsControl != null)
				ApplicationsItemsControl.LoopPanel_OnManipulationInertiaStarting(sender, e);

			// This uses the values from the last delta. With X at 120 and Y at 30, the swipe
			// counts as horizontal and gets a translation deceleration of 0.0048 and a rotation
			// deceleration of 0.00072, in WPF units per millisecond squared. A mostly vertical
			// swipe keeps the default deceleration.
			if (Math.Abs(_deltaManipulationX) > Math.Abs(_deltaManipulationY))
			{
				e.TranslationBehavior.DesiredDeceleration = 4.8/1000;
				e.RotationBehavior.DesiredDeceleration = 0.72/1000;
				e.Handled = true;
			}
		}

		public void LoopPanel_OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
		{
			// Touches outside the Selected state (the current category) are neither forwarded nor measured.
			if (ViewModel.SelectionState != ESelectionState.Selected)
				return;

			if (ApplicationsItemsControl != null)
				ApplicationsItemsControl.LoopPanel_OnManipulationDelta(sender, e);

			e.Handled = true;
			_deltaManipulationX = Math.Abs(e.CumulativeManipulation.Translation.X);
			_deltaManipulationY = Math.Abs(e.CumulativeManipulation.Translation.Y);

			// Recomputed on each delta, so a finger that drifts past the tolerance and comes back
			// within it ends with HasMoved false. Each axis is tested on its own, not the diagonal
			// distance.
			if (_deltaManipulationX > DataManagers.DataWrapper.TapTolerance || _deltaManipulationY > DataManagers.DataWrapper.TapTolerance)
			{
				HasMoved = true; 
			}
			else
			{
				HasMoved = false; 
			}
		}

		public void LoopPanel_OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
		{
			if (ViewModel.SelectionState != ESelectionState.Selected)
				return;

			if (ApplicationsItemsControl != null)
				ApplicationsItemsControl.LoopPanel_OnManipulationCompleted(sender, e);

			_deltaManipulationY = _deltaManipulationX = 0;

			foreach (ApplicationViewModel application in ViewModel.Applications)
			{
				application.IsManipulated = false;
			}
		}

		~CategoryView()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(() =>
				{
					if (ApplicationsItemsControl != null)
					{
						ApplicationsItemsControl.ItemsSource = null;
					}
					if (_applicationsGrid != null)
					{
						_applicationsGrid.ItemsSource = null;
					}
					LoopPanel = null;

					ViewModel = null;
				});

			}
		}
	}
}
