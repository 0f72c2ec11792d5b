/*
 * Backs the start screen: it holds a video path and turns the enter touch command into the
 * EnterButtonTouched event, raised with empty arguments for whoever moves on from this screen.
 */
using Norbezo;
using Launcher.Core.DataManagers;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Prism.Commands;
using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class StartScreenViewModel : AbstractRegion
    {
        #region Events

        public event EventHandler EnterButtonTouched;
        protected virtual void OnEnterButtonTouched()
        {
            if (EnterButtonTouched != null)
                EnterButtonTouched(this, new EventArgs());
        }

        #endregion Events

        #region Fields

        private string _videoPath;

        #endregion Fields

        #region Properties

        public string VideoPath
        {
            get { return _videoPath; }
            set
            {
                _videoPath = value;
                OnPropertyChanged("VideoPath");
            }
        }

        #endregion Properties

        #region Commands

        public ICommand EnterTouchCommand { get; set; }

        #endregion Commands

        #region Constructor

        public StartScreenViewModel()
        {
            Name = "StartScreen";
            EnterTouchCommand = new DelegateCommand(OnEnterButtonTouched);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Nothing to save when this region closes.
        /// </summary>
        public override void Close()
        {

        }

        #endregion Methods
    }
}
