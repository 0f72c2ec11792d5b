/*
 * Edits the launcher's categories and their applications. GetData loads the categories from
 * DataWrapper, initializes them and selects the first one; the commands then add, rename or delete
 * entries in that list and in the selected CurrentCategory. New categories and applications are
 * capped by the limits in DataWrapper.LauncherRights.RightDetail, and reaching a cap publishes a
 * popup event instead. ApplicationEditorViewModel shows the application being edited and receives
 * the selected category when the application changes. The commands expect GetData to have run, and
 * UnLoad drops the list again.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Norbezo.Localization;
using Norbezo.UiElements;
using Norbezo.Utils;
using Launcher.Core.DataManagers;
using Launcher.Core.Events;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Launcher.Core.ViewModels.UiElements;
using Prism.Commands;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class ApplicationSettingViewModel : AbstractRegion
    {
        private string _newCategoryName;
        private bool _isNameEditable;
        private CategoryViewModel _currentCategory;
        private ApplicationEditorViewModel _editorViewModel;
        private ObservableCollection<CategoryViewModel> _categories;

        public string NewCategoryName
        {
            get { return _newCategoryName; }
            set
            {
                _newCategoryName = value;
                OnPropertyChanged("NewCategoryName");
            }
        }
        /// <summary>
        /// Toggled by OnEditName to switch the category name between display and edit.
        /// </summary>
        public bool IsNameEditable
        {
            get { return _isNameEditable; }
            set
            {
                _isNameEditable = value;
                OnPropertyChanged("IsNameEditable");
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
        public ApplicationEditorViewModel EditorViewModel
        {
            get { return _editorViewModel; }
            set
            {
                _editorViewModel = value;
                OnPropertyChanged("EditorViewModel");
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
        public ICommand AddCategoryCommand { get; set; }
        public ICommand EditNameCommand { get; set; }
        public ICommand AddApplicationCommand { get; set; }
        public ICommand DeleteAllCommand { get; set; }
        public ICommand ApplicationChangedCommand { get; set; }
        public ApplicationSettingViewModel()
        {
            EditorViewModel = new ApplicationEditorViewModel();
            AddCategoryCommand = new DelegateCommand(OnAddCategory);
            EditNameCommand = new DelegateCommand(OnEditName);
            AddApplicationCommand = new DelegateCommand(OnAddApplication);
            DeleteAllCommand = new DelegateCommand(OnDeleteAll);
            ApplicationChangedCommand = new DelegateCommand(OnApplicationChanged);

            Name = LocalizableStrings.Settings_Applications.ToUpper();
            ResourceManagerService.LocaleChanged += OnLocaleChanged;
        }
        /// <summary>
        /// Passes the selected category to the editor so the edit works within that category.
        /// </summary>
        void OnApplicationChanged()
        {
            EditorViewModel.SelectedCategory = CurrentCategory;
        }

        void OnLocaleChanged(object s, LocaleChangedEventArgs e)
        {
            Name = LocalizableStrings.Settings_Applications.ToUpper();
        }

        /// <summary>
        /// After a yes/no confirmation, deletes every application in the selected category and then
        /// the category itself. The loop always reads index 0 and ends only once Count reaches 0,
        /// so it relies on DataWrapper.DeleteApplication removing the application from
        /// CurrentCategory.Applications.
        /// </summary>
        void OnDeleteAll()
        {
            if (CurrentCategory == null)
                return;
            if (DymMessageBox.Show(LocalizableStrings.MessageBox_Categorie, LocalizableStrings.MessageBox_Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                while (CurrentCategory.Applications.Count > 0)
                {
                    ApplicationViewModel application = CurrentCategory.Applications[0];
                    DataWrapper.DeleteApplication(CurrentCategory, application);
                    application.Dispose();
                }
                // The editor is cleared before the category is removed, then the first remaining
                // category is selected, or null if none is left.
                EditorViewModel.CurrentApplication = null;
                CurrentCategory.Applications.Clear();
                Categories.Remove(CurrentCategory);
                CurrentCategory = Categories.Count > 0 ? Categories[0] : null;
            }
        }
        void OnAddApplication()
        {
            // Applications are added to the current category; there is none once all are deleted.
            if (CurrentCategory == null)
                return;
            // The cap counts one category at a time: with a ProgramLimit of 5, a sixth application
            // in the same category is refused while other categories can still grow.
            if (CurrentCategory.Applications.Count < DataWrapper.LauncherRights.RightDetail.ProgramLimit)
            {
                ApplicationViewModel app = new ApplicationViewModel();
                // Folder names start as the current Unix time in text form and must be distinct
                // across all categories.
                string folderName = Common.UnixTimeNow().ToString();
                bool isDuplicate = false;

                var countFolder = 0;
                foreach (var category in Categories)
                {
                    countFolder += category.Applications.Count;
                }
                
                // Each pass scans every application in every category and appends "d" on a clash,
                // so "123" becomes "123d", then "123dd". With N applications the loop checks N
                // candidates; if all of them are taken they account for every existing name, so
                // the extra "d" added on the last pass gives a free name. With no applications the
                // loop does not run and the name is kept as it is.
                for (var i = 0; i < countFolder; i++)
                {
                    isDuplicate = false;
                    foreach (var category in Categories)
                    {
                        foreach (var apl in category.Applications)
                        {
                            if (apl.Model.NameFolder != folderName) continue;
                            isDuplicate = true;
                            // This leaves only the inner loop; the other categories are still
                            // scanned, but isDuplicate stays true.
                            break;
                        }
                    }
                    if (!isDuplicate)
                    {
                        break;
                    }
                    folderName += "d";
                }

                app.Model.NameFolder = folderName;
                CurrentCategory.Applications.Add(app);
                // The application is initialized after it joins the category and is then opened in
                // the editor.
                app.Initialize();
                EditorViewModel.CurrentApplication = app;
            }
            else
            {
                var msg = new PopupEventArgs
                {
                    Message = LocalizableStrings.App_Add_LicenceLimit,
                    Background = (System.Windows.Media.SolidColorBrush)(new System.Windows.Media.BrushConverter()).ConvertFrom("#99FFFFFF")
                };
                LauncherAggregator.Instance.GetEvent<PopupEvent>().Publish(msg);
            }
            // Posted at Render priority so focus is cleared after the current dispatcher work
            // finishes; this happens in both the added and the refused branch.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(Keyboard.ClearFocus));
        }
        /// <summary>
        /// Once Categories is null, further calls do nothing. GetData must run again before any
        /// command that reads Categories is used.
        /// </summary>
        public void UnLoad()
        {
            if (Categories == null)
                return;
            EditorViewModel.Unload();
            Categories = null;
        }

        void OnEditName()
        {
            IsNameEditable = !IsNameEditable;
        }

        public void GetData()
        {
            EditorViewModel.GetData();
            Categories = DataWrapper.CategoryViewModels;
            if (Categories == null)
            {
                return;
            }
            // Categories may be initialized on several threads at once. Parallel.For returns only
            // when all of them are done, so the selection below sees initialized items.
            Parallel.For(0, Categories.Count, index =>
            {
                Categories[index].Initialize();
            });
            EditorViewModel.CurrentApplication = null;
            // With an empty list, CurrentCategory keeps whatever value it had before.
            if (Categories.Count > 0)
            {
                CurrentCategory = Categories[0];
            }


        }

        /// <summary>
        /// With a CategoryLimit of 3 and 3 categories, a popup appears instead. A blank name falls
        /// back to the localized default, and the name field is emptied once the new category is
        /// added and selected.
        /// </summary>
        void OnAddCategory()
        {
            if (Categories.Count < DataWrapper.LauncherRights.RightDetail.CategoryLimit)
            {
                if (String.IsNullOrEmpty(NewCategoryName))
                {
                    NewCategoryName = LocalizableStrings.NewCat_Name;
                }
                CategoryViewModel category = new CategoryViewModel();
                // The id has millisecond resolution, so two categories added one after the other get
                // distinct ids.
                category.Model.CategoryId = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                category.Model.Name = NewCategoryName;
                category.Initialize();
                Categories.Add(category);
                NewCategoryName = "";
                CurrentCategory = category;
            }
 
            else
            {
                var msg = new PopupEventArgs
                {
                    Message = LocalizableStrings.Cat_Add_LicenceLimit,
                    Background = (System.Windows.Media.SolidColorBrush)(new System.Windows.Media.BrushConverter()).ConvertFrom("#99FFFFFF")
                };
                LauncherAggregator.Instance.GetEvent<PopupEvent>().Publish(msg);
            }
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(Keyboard.ClearFocus));
        }

        /// <summary>
        /// Closing the screen unloads it, so reopening it needs GetData.
        /// </summary>
        public override void Close()
        {
            UnLoad();
        }
    }
}
