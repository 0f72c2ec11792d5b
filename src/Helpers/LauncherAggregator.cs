using Prism.Events;

namespace Launcher.Core.Helpers
{
    /// <summary>
    /// Wrapper for EventAggregator.
    /// </summary>
    public class LauncherAggregator
    {
        /// <summary>
        /// One process-wide aggregator, so publishers and subscribers must use this instance to
        /// meet.
        /// </summary>
        private static readonly IEventAggregator _eventAggregator = new EventAggregator();

        /// <summary>
        /// Gets EventAggregator instance.
        /// </summary>
        public static IEventAggregator Instance
        {
            get { return _eventAggregator; }
        }
    }
}
