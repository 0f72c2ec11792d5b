/*
 * Holds one launcher category: its model, its list of application view models, which application
 * is current, and a selection state for the view. Initialize runs its one-time part only until
 * Dispose clears the flag. That part picks the first application as current, initializes every
 * application and then the model. Navigation moves the current application left or right with
 * wrap-around. The selection command, Disable and Enable together decide which application holds a
 * touch-up command, so that only the current one reacts to a tap.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Norbezo.Models;
using Norbezo.Utils;
using Norbezo.ViewModels;
using Launcher.Core.Events;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Prism.Commands;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Launcher.Core.ViewModels
{
    public class CategoryViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Backing model; the constructor assigns a fresh instance and Dispose sets it to null.
        /// </summary>
        private CategoryModel _model;
        private ESelectionState _selectionState;
        private ApplicationViewModel _currentApplication;
        /// <summary>
        /// Guards the one-time part of Initialize; Dispose resets it to false.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Set by Disable and cleared by Enable; while true, OnSelectionChanged returns before
        /// touching any command.
        /// </summary>
        private bool _isDisabled;

        #endregion

        #region Events

        public event EventHandler<EDirection> NavigationRequested;

        protected virtual void OnApplicationNavigationRequested(EDirection eDirection)
        {
            // Copies the delegate to a local first, so a subscriber removed between the null check
            // and the call cannot leave a null handler to invoke.
            var handler = NavigationRequested;
            if (handler != null)
            {
                handler(this, eDirection);
            }
        }

        #endregion

        #region Observable Collections

        public ObservableCollection<ApplicationViewModel> Applications { get; set; }

        #endregion

        #region Properties

        public CategoryModel Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public ESelectionState SelectionState
        {
            get { return _selectionState; }
            set
            {
                _selectionState = value;
                OnPropertyChanged("SelectionState");
            }
        }

        public ApplicationViewModel CurrentApplication
        {
            get { return _currentApplication; }
            set
            {
                _currentApplication = value;
                OnPropertyChanged("CurrentApplication");
            }
        }

        #endregion

        #region Commands

        public ICommand SelectionChangedCommand { get; set; }

        #endregion

        public CategoryViewModel()
        {
            Applications = new ObservableCollection<ApplicationViewModel>();
            Model = new CategoryModel();

            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
        }

        #region Public Methods

        public void Initialize()
        {
            // Reset on every call, even when the category was already initialized, so re-entering
            // a category starts unselected.
            SelectionState = ESelectionState.NotSelected;

            if (!_isInitialized)
            {
                if (Applications != null && Applications.Count > 0)
                {
                    CurrentApplication = Applications[0];

                    // Each application initializes on a thread-pool worker, and Parallel.For
                    // returns only after all of them finish, so Model.Initialize below runs after
                    // every application.
                    Parallel.For(0, Applications.Count,
                                 (index) =>
                                 {
                                     Applications[index].Initialize();
                                 });
                }

                Model.Initialize();

                _isInitialized = true;
            }
        }

        public void Dispose()
        {
            Model.Dispose();

            CurrentApplication = null;
            // The clear is queued on the UI dispatcher because the collection may be bound to the
            // view; it runs later, after this method has already set Model to null.
            Application.Current.Dispatcher.InvokeAsync(() => Applications.Clear());

            Model = null;

            _isInitialized = false;
        }

        /// <summary>
        /// Reads child elements whose names are the language enum names (EN, FR, ES, NL) and adds
        /// the value of the first match for each to the model's localized names; a language with no
        /// element is skipped.
        /// </summary>
        public void GetLocalizedName(XElement currentXElement)
        {
            if (currentXElement.Elements(ELanguage.EN.ToString()).FirstOrDefault() != null)
            {
                Model.LocalizedName.Add(ELanguage.EN, currentXElement.Elements(ELanguage.EN.ToString()).FirstOrDefault().Value);
            }
            if (currentXElement.Elements(ELanguage.FR.ToString()).FirstOrDefault() != null)
            {
                Model.LocalizedName.Add(ELanguage.FR, currentXElement.Elements(ELanguage.FR.ToString()).FirstOrDefault().Value);
            }
            if (currentXElement.Elements(ELanguage.ES.ToString()).FirstOrDefault() != null)
            {
                Model.LocalizedName.Add(ELanguage.ES, currentXElement.Elements(ELanguage.ES.ToString()).FirstOrDefault().Value);
            }
            if (currentXElement.Elements(ELanguage.NL.ToString()).FirstOrDefault() != null)
            {
                Model.LocalizedName.Add(ELanguage.NL, currentXElement.Elements(ELanguage.NL.ToString()).FirstOrDefault().Value);
            }
        }

        public void OnApplicationNavigation(EDirection eDirection)
        {
            // Wraps around both ends: with 4 applications, Left from index 0 gives 3 and Right
            // from index 3 gives 0. If CurrentApplication is not in the list, IndexOf returns -1,
            // so Left gives -2 and wraps to the last item, while Right gives 0.
            int currentApplicationIndex = Applications.IndexOf(CurrentApplication);

            int currentIndex;
            if (eDirection == EDirection.Left)
            {
                currentIndex = currentApplicationIndex - 1;

                if (currentIndex < 0)
                {
                    currentIndex = Applications.Count - 1;
                }
            }
            else
            {
                currentIndex = currentApplicationIndex + 1;

                if (currentIndex > Applications.Count - 1)
                {
                    currentIndex = 0;
                }
            }

            CurrentApplication = Applications[currentIndex];
        }

        #endregion

        #region Event Methods

        private async void OnSelectionChanged()
        {
            if (_isDisabled)
            {
                return;
            }

            // Clearing every application's command first means none of them can fire while the
            // selection is moving.
            foreach (ApplicationViewModel application in Applications)
            {
                application.LineTouchUpCommand = null;
            }

            // After the 100 ms pause, only the application that is current at that moment gets a
            // new command, which calls its own OnTouchUp.
            await Task.Delay(100);

            if (CurrentApplication != null)
                CurrentApplication.LineTouchUpCommand = new DelegateCommand(() => CurrentApplication.OnTouchUp());
        }

        #endregion
        
        public void Disable()
        {
            // Clears each command and enabled flag; _isDisabled then keeps a later selection
            // change from handing a command back.
            foreach (ApplicationViewModel application in Applications)
            {
                application.LineTouchUpCommand = null;
                application.IsEnabled = false;
            }

            _isDisabled = true;
        }

        public void Enable()
        {
            foreach (ApplicationViewModel application in Applications)
            {
                application.LineTouchUpCommand = null;
                application.IsEnabled = true;
            }

            // Re-arms only the current application, matching what OnSelectionChanged would leave
            // in place.
            if (CurrentApplication != null)
                CurrentApplication.LineTouchUpCommand = new DelegateCommand(() => CurrentApplication.OnTouchUp());
            _isDisabled = false;
        }
    }
}
