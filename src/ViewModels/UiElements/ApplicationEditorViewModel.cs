/*
 * Backs the editor for a single application. It holds the application being edited, the list of
 * categories, the category chosen for it, and flags that mark which required fields are empty.
 * Commands open file pickers for the picture and executable paths, move the application between
 * categories, save, delete or close. Closing, deleting and Unload all clear CurrentApplication.
 * GetData fills Categories from DataWrapper and must run before a category change can move
 * anything, because OnCategoryChanged returns while Categories is null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Norbezo.UiElements;
using Norbezo.ViewModels;
using Launcher.Core.DataManagers;
using Launcher.Core.Events;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Microsoft.Win32;
using Prism.Commands;

namespace Launcher.Core.ViewModels.UiElements
{
    public class ApplicationEditorViewModel : BaseViewModel
    {
        private CategoryViewModel _selectedCategory;
        private ApplicationViewModel _currentApplication;
        private ObservableCollection<CategoryViewModel> _categories;

        /// <summary>
        /// Validation flags for the view; OnSave sets the name, description, picture-line and
        /// executable flags after a failed save check.
        /// </summary>
        private bool _nameNotFilled;
        private bool _pictureNotFilled;
        private bool _descrNotFilled;
        private bool _picNotFilled;
        private bool _exeNotFilled;


        public CategoryViewModel SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                OnPropertyChanged("SelectedCategory");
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

        public ObservableCollection<CategoryViewModel> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                OnPropertyChanged("Categories");
            }
        }

        public bool NameNotFilled
        {
            get { return _nameNotFilled; }
            set
            {
                _nameNotFilled = value;
                OnPropertyChanged("NameNotFilled");
            }
        }

        public bool PictureNotFilled
        {
            get { return _pictureNotFilled; }
            set
            {
                _pictureNotFilled = value;
                OnPropertyChanged("PictureNotFilled");
            }
        }

        public bool DescrNotFilled
        {
            get { return _descrNotFilled; }
            set
            {
                _descrNotFilled = value;
                OnPropertyChanged("DescrNotFilled");
            }
        }

        public bool PicNotFilled
        {
            get { return _picNotFilled; }
            set
            {
                _picNotFilled = value;
                OnPropertyChanged("PicNotFilled");
            }
        }

        public bool ExeNotFilled
        {
            get { return _exeNotFilled; }
            set
            {
                _exeNotFilled = value;
                OnPropertyChanged("ExeNotFilled");
            }
        }
        public ICommand SelectPictureCommand { get; set; }

        public ICommand SelectExeCommand { get; set; }

        public ICommand SaveCommand { get; set; }

        public ICommand ExitCommand { get; set; }

        public ICommand DeleteCommand { get; set; }

        public ICommand CategoryChangedCommand { get; set; }

        public ApplicationEditorViewModel()
        {
            SelectPictureCommand = new DelegateCommand<object>(OnSelectPicture);
            SelectExeCommand = new DelegateCommand(OnSelectExe);
            SaveCommand = new DelegateCommand(OnSave);
            ExitCommand = new DelegateCommand(OnExit);
            DeleteCommand = new DelegateCommand(OnDelete);

            CategoryChangedCommand = new DelegateCommand(OnCategoryChanged);
        }

        /// <summary>
        /// Asks for confirmation first; only a Yes removes the application through DataWrapper and
        /// closes the editor by clearing CurrentApplication.
        /// </summary>
        private void OnDelete()
        {
            if (DymMessageBox.Show(LocalizableStrings.MessageBox_Application, LocalizableStrings.MessageBox_Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                DataWrapper.DeleteApplication(CurrentApplication);
                CurrentApplication = null;
            }
        }

        /// <summary>
        /// Closing only drops the reference; picture and executable paths were already written
        /// straight into the model by the pickers and stay there.
        /// </summary>
        private void OnExit()
        {
            CurrentApplication = null;
        }

        private void OnCategoryChanged()
        {
            CategoryViewModel oldCate = null;

            if (Categories == null)
            {
                return;
            }

            if (SelectedCategory == null)
            {
                return;
            }

            // Finds the category that currently holds the application; the first match wins.
            foreach (var category in Categories)
            {
                if (category.Applications.Contains(CurrentApplication))
                {
                    oldCate = category;
                    break;
                }
            }

            // Nothing moves when the application is in no category or is already in the selected
            // one. Otherwise it is removed from the old list and added to the new one on the UI
            // thread, because both collections may be bound to views.
            if (oldCate != null && oldCate != SelectedCategory)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ApplicationViewModel updatedApplication = CurrentApplication;

                    CategoryViewModel newCategory = SelectedCategory;

                    oldCate.Applications.Remove(updatedApplication);
                    newCategory.Applications.Add(updatedApplication);
                });
            }
        }

        private void OnSave()
        {
            // Alert error message
            SolidColorBrush background = (SolidColorBrush)new BrushConverter().ConvertFrom("#99000000");

            string message;

            // On success the brush and message are replaced for the popup. On failure the message
            // is whatever CanSave wrote, and each empty model field sets its matching flag so the
            // view can mark it. The flags are not cleared by a later successful save.
            if (SaveHelper.CanSave(CurrentApplication, out message))
            {
                background = (SolidColorBrush)new BrushConverter().ConvertFrom("#99a2be4b");

                message = LocalizableStrings.AppSave_Success;
            }
            else
            {
                PicNotFilled = string.IsNullOrEmpty(CurrentApplication.Model.PictureLinePath);
                NameNotFilled = string.IsNullOrEmpty(CurrentApplication.Model.Name);
                DescrNotFilled = string.IsNullOrEmpty(CurrentApplication.Model.Description);
                ExeNotFilled = string.IsNullOrEmpty(CurrentApplication.Model.AppPath);
            }

            // The popup goes out through the shared event aggregator, so whichever subscriber
            // handles PopupEvent shows it, with ActiveTime passed as 5.
            LauncherAggregator.Instance.GetEvent<PopupEvent>().Publish(
                    new PopupEventArgs { Message = message, Background = background, ActiveTime = 5 });
        }

        private void OnSelectPicture(object obj)
        {
            // The command parameter picks the target: "Line" sets the line picture path and "Grid"
            // the grid picture path, while any other value, including a non-string, changes
            // nothing.
            string pictureType = obj as string;

            var openFileDialog = new OpenFileDialog
            {
                DefaultExt = ".jpg",
                Filter = "Image files (*.jpg,*.jpeg,*.png,*.bmp)|*.jpg;*.jpeg;*.png;*.bmp|All files (*.*)|*.*"
            };

            var result = openFileDialog.ShowDialog();

            if (result == true)
            {
                if (CurrentApplication != null)
                {
                    switch (pictureType)
                    {
                        case "Line":
                            CurrentApplication.Model.PictureLinePath = openFileDialog.FileName;
                            break;
                        case "Grid":
                            CurrentApplication.Model.PictureGridPath = openFileDialog.FileName;
                            break;
                    }
                }
            }

            // Queued at render priority so focus is cleared after the dialog has closed, whether
            // or not a file was chosen.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                                                       new Action(() => System.Windows.Input.Keyboard.ClearFocus()));
        }

        private void OnSelectExe()
        {
            var openFileDialog = new OpenFileDialog
            {
                DefaultExt = ".exe",
                Filter = "Executable files (*.exe;*.lnk)|*.exe;*.lnk|All files (*.*)|*.*"
            };

            var result = openFileDialog.ShowDialog();

            if (result == true)
            {
                if (CurrentApplication != null)
                {
                    // The path is stored as picked, which may be a shortcut, since the filter also
                    // allows .lnk files.
                    CurrentApplication.Model.AppPath = openFileDialog.FileName;
                }
            }

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                                                       new Action(() => System.Windows.Input.Keyboard.ClearFocus()));
        }

        public void GetData()
        {
            // Takes the category list held by DataWrapper, so the editor offers the same category
            // view models the rest of the launcher uses.
            Categories = DataWrapper.CategoryViewModels;
        }

        /// <summary>
        /// Drops all three references so the editor holds no categories or application after
        /// unloading; each setter notifies the view of its change.
        /// </summary>
        public void Unload()
        {
            Categories = null;
            CurrentApplication = null;
            SelectedCategory = null;
        }
    }
}
