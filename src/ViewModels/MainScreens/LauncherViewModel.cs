/*
 * Drives the launcher's main view: the list of categories, the selected category and the logo.
 * Load fills the categories from DataWrapper, initializes them in parallel and selects the first
 * one. NavigationCommand then turns direction input into one of two things: a category change,
 * raised as NavigationRequested with the target index, or a call to the current category's
 * application navigation. On navigation this view model does not change CurrentCategory itself;
 * the handler of NavigationRequested does.
 */
using Norbezo.Models;
using Launcher.Core.DataManagers;
using Launcher.Core.Events;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Norbezo;
using System.Threading.Tasks;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class LauncherViewModel : AbstractRegion
    {
        #region Event

        /// <summary>
        /// Carries the index of the category to show, computed with wrap-around in
        /// OnCategoryNavigation.
        /// </summary>
        public event EventHandler<int> NavigationRequested;
        protected virtual void OnNavigationRequested(int index)
        {
            if (NavigationRequested != null)
                NavigationRequested(this, index);
        }
        #endregion Event

        #region Fields
        private ObservableCollection<CategoryViewModel> _categories;
        private CategoryViewModel _currentCategory;
        private string _launcherLogo;

        #endregion Fields

        #region Properties

        public ObservableCollection<CategoryViewModel> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                OnPropertyChanged("Categories");
            }
        }

        public CategoryViewModel CurrentCategory
        {
            get { return _currentCategory; }
            set
            {
                _currentCategory = value;
                OnPropertyChanged("CurrentCategory");
            }
        }

        public string LauncherLogo
        {
            get { return _launcherLogo; }
            set
            {
                _launcherLogo = value;
                OnPropertyChanged("LauncherLogo");
            }
        }

        #endregion Properties

        #region Commands

        public ICommand NavigationCommand { get; set; }

        #endregion Commands

        #region Constructor

        public LauncherViewModel()
        {
            Name = "Launcher";
            Categories = new ObservableCollection<CategoryViewModel>();
            NavigationCommand = new DelegateCommand<EDirection?>(OnNavigation);
        }

        #endregion Constructor

        #region Methods

        private void OnNavigation(EDirection? obj)
        {
            // In grid view, left and right switch categories, and other directions move inside the
            // current category, skipped when none is selected. In any other visual state the
            // direction is first mapped through ToVertical and always changes category.
            if (VisualProperties.Instance.VisualState == EVisualState.Grid)
            {
                if (obj.Value == EDirection.Left || obj.Value == EDirection.Right)
                    OnCategoryNavigation(obj.Value);
                else if (CurrentCategory != null)
                    CurrentCategory.OnApplicationNavigation(obj.Value);
            }
            else
                OnCategoryNavigation(obj.Value.ToVertical());
        }

        private void OnCategoryNavigation(EDirection dir)
        {
            // Left goes back and every other direction goes forward, wrapping at both ends. With
            // three categories, Left from index 0 gives -1 and wraps to 2, and forward from index
            // 2 gives 3 and wraps to 0. If CurrentCategory is not in the list, IndexOf returns -1,
            // so Left yields the last index and forward yields 0.
            int currentIndex = Categories.IndexOf(CurrentCategory);
            int newIndex;
            if (dir == EDirection.Left)
            {
                newIndex = currentIndex - 1;
                if (newIndex < 0)
                    newIndex = Categories.Count - 1;
            }
            else
            {
                newIndex = currentIndex + 1;
                if (newIndex > Categories.Count - 1)
                    newIndex = 0;
            }
            OnNavigationRequested(newIndex);
        }

        public void Load()
        {
            Categories = DataWrapper.CategoryViewModels;
            if (Categories != null && Categories.Count > 0)
            {
                // Categories are initialized concurrently, so Initialize may run off the calling
                // thread. CurrentCategory is set only after all of them finish, because
                // Parallel.For blocks until then.
                Parallel.For(0, Categories.Count, index =>
                {
                    Categories[index].Initialize();
                });
                CurrentCategory = Categories[0];
            }
            // The logo is read from settings on every Load, even when there are no categories.
            LauncherLogo = GlobalSettings.Instance.LogoPath;
        }

        /// <summary>
        /// Nothing to persist when this region closes.
        /// </summary>
        public override void Close()
        {

        }
        #endregion Methods

    }
}
