/*
 * A start screen that loops the template's "BackgroundVideo". Playback is manual: it starts on
 * Loaded and restarts from one tick past zero whenever the media ends. Unloading and the finalizer
 * call Dispose, which stops the video, unhooks the end handler, drops the source and clears the
 * DataContext. It does so only on the dispatcher's thread.
 */
namespace Launcher.Core.Views.MainScreens
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using ViewModels.MainScreens;

    public class StartScreenView : Control, System.IDisposable
    {
        private MediaElement _backgroundVideo;

        private Grid _grid;

        public StartScreenViewModel ViewModel
        {
            get { return DataContext as StartScreenViewModel; }
            set { DataContext = value; }
        }

        static StartScreenView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StartScreenView),
                new FrameworkPropertyMetadata(typeof(StartScreenView)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Unloaded += StartScreenView_Unloaded;

            _backgroundVideo = Template.FindName("BackgroundVideo", this) as MediaElement;

            if (_backgroundVideo != null)
            {
                // Manual mode leaves Play and Stop to this code, so the element neither starts nor
                // closes the media on its own load and unload.
                _backgroundVideo.UnloadedBehavior = MediaState.Manual;
                _backgroundVideo.LoadedBehavior = MediaState.Manual;
                _backgroundVideo.MediaEnded += BackgroundVideoOnMediaEnded;
                // Play is called from the view's Loaded event, since Manual mode does not start
                // the media by itself.
                Loaded += (sender, args) => _backgroundVideo.Play();
            }
            _grid = Template.FindName("grid", this) as Grid;

        }

        private void StartScreenView_Unloaded(object sender, RoutedEventArgs e)
        {
            Dispose();
        }

        private void BackgroundVideoOnMediaEnded(object sender, RoutedEventArgs routedEventArgs)
        {
            // TimeSpan(1) is a single 100-nanosecond tick, so playback restarts at practically the
            // start of the video.
            _backgroundVideo.Position = new TimeSpan(1);
            _backgroundVideo.Play();
        }

        ~StartScreenView()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Cleanup runs only on the dispatcher's thread; called from any other thread, the
            // video keeps its source.
            if (Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new System.Action(() =>
                                                        {
                                                            if (_backgroundVideo != null)
                                                            {
                                                                _backgroundVideo.Stop();
                                                                _backgroundVideo.MediaEnded -=
                                                                    BackgroundVideoOnMediaEnded;
                                                                // Setting Source to null after Stop closes the media
                                                                // the element had opened.
                                                                _backgroundVideo.Source = null;
                                                            }
                                                            // Clearing DataContext releases the view model from
                                                            // the view's bindings.
                                                            ViewModel = null;
                                                        }));
            }
        }
    }
}
