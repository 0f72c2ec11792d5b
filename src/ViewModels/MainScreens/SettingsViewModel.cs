/*
 * Hosts two settings regions, general and application, and handles leaving settings.
 * CloseSettingCommand calls Close on each region, then validates every category and application
 * with SaveHelper. If something fails, the message is shown and the application region is brought
 * up with fresh data. Otherwise the configuration is saved on a background task while a loading
 * state is shown. The category view models are then disposed and cleared, and
 * CloseSettingRequested is raised once the save has finished or failed.
 */
using Launcher.Core.DataManagers;
using Launcher.Core.Events;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows.Media;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class SettingsViewModel : AbstractContainer, IRegion
    {
        #region Events

        /// <summary>
        /// Raised from the save continuation on the dispatcher, after the save has completed or
        /// faulted.
        /// </summary>
        public event EventHandler CloseSettingRequested;
        protected virtual void OnCloseSettingRequested()
        {
            if (CloseSettingRequested != null)
                CloseSettingRequested(this, new EventArgs());
        }

        #endregion Events

        #region Fields
        #endregion Fields

        #region Properties

        public string Name
        {
            get; set;
        }

        #endregion Properties

        #region Commands

        public ICommand CloseSettingCommand { get; set; }

        #endregion Commands

        #region Constructor

        public SettingsViewModel()
        {
            Name = "Settings";
            CloseSettingCommand = new DelegateCommand(Close);
            Regions = new ObservableCollection<IRegion>
            {
                new GeneralSettingViewModel(),
                new ApplicationSettingViewModel()
            };
            // Regions[0] is the general region and Regions[1] the application region; Close relies
            // on that order.
            CurrentRegion = Regions[0];
        }
        #endregion Constructor

        #region Methods

        public void Close()
        {
            PopupEventArgs popUpArgs;
            if (!CanSave(out popUpArgs))
            {
                // On failure the message from CanSave is shown, and the view switches to the
                // application region, whose GetData is called to reload it.
                popUpArgs.Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#99FFFFFF"));
                LauncherAggregator.Instance.GetEvent<PopupEvent>().Publish(popUpArgs);
                CurrentRegion = Regions[1];
                (CurrentRegion as ApplicationSettingViewModel).GetData();
                return;
            }
            Save();
            CurrentRegion = Regions[0];
        }

        /// <summary>
        /// Save configuration settings
        /// </summary>
        private void Save()
        {
            // IsLoading stays true until the continuation below resets it.
            VisualProperties.Instance.IsLoading = true;
            
            // create a new task for saving:
            Task delTask = new Task (() =>
                {
                    // The configuration is saved before anything is disposed. If saving throws,
                    // the rest of the task is skipped and the continuation reports
                    // Save_ErrorOverall.
                    DataWrapper.SaveConfiguration();
                    ObservableCollection<CategoryViewModel> cat = DataWrapper.CategoryViewModels;

                    for (int j = 0; j < cat.Count; j++)
                    {
                        CategoryViewModel tempCategory = cat[j];
                        foreach (ApplicationViewModel tempApp in tempCategory.Applications)
                            tempApp.Dispose();
                        tempCategory.Dispose();
                    }

                    // Clearing the collection is marshalled to the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        cat.Clear();
                    });
                });
            // once saving has finished, tell whether it failed, then close the control and the loading screen.
            delTask.ContinueWith(a => Application.Current.Dispatcher.Invoke(
                () =>
                    {
                        // Runs whether the task succeeded or faulted; a.IsFaulted picks the
                        // message.
                        GlobalSettings.Instance.CurrentLanguage = GlobalSettings.Instance.DefaultLanguage;
                        LauncherAggregator.Instance.GetEvent<PopupEvent>().Publish(new PopupEventArgs()
                        {
                            ActiveTime = 3,
                            Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#99FFFFFF")),
                            Message = a.IsFaulted ? LocalizableStrings.Save_ErrorOverall : LocalizableStrings.AppSave_Success
                        });
                        OnCloseSettingRequested();
                        VisualProperties.Instance.IsLoading = false;
                    })
                );
            // The task starts only here, after its continuation is attached.
            delTask.Start();
        }

        private bool CanSave(out PopupEventArgs popUpArgs)
        {
            bool canSave = true;
            popUpArgs = new PopupEventArgs();
            // An out parameter cannot be used inside a lambda, so the loop writes to this local,
            // which is handed back afterwards.
            PopupEventArgs args = popUpArgs;
            foreach (IRegion region in Regions)
                region.Close();

            // Categories are checked in parallel, and Stop keeps further iterations from starting
            // once one fails. Iterations already running still finish, so the reported message
            // comes from whichever failure wrote last. A failing category's applications are still
            // checked, and an application failure there replaces the category's message.
            Parallel.For(0, DataWrapper.CategoryViewModels.Count, (i, outerLoopState) =>
            {
                string msg;
                if (!SaveHelper.CanSave(DataWrapper.CategoryViewModels[i], out msg))
                {
                    args.Message = DataWrapper.CategoryViewModels[i].Model.Name + " : " + msg;
                    canSave = false;
                    outerLoopState.Stop();
                }
                foreach (ApplicationViewModel appVM in DataWrapper.CategoryViewModels[i].Applications)
                {
                    if (!SaveHelper.CanSave(appVM, out msg))
                    {
                        args.Message = appVM.Model.Name + " : " + msg;
                        canSave = false;
                        break;
                    }
                }
                if (!canSave)
                    outerLoopState.Stop();
            });
            popUpArgs = args;
            return canSave;
        }

        #endregion Methods
    }
}
