/*
 * Defines a Prism pub-sub event whose payload carries a popup's message text, background brush and
 * active time.
 */
using System;
using System.Windows.Media;
using Prism.Events;

namespace Launcher.Core.Events
{
    public class PopupEvent : PubSubEvent<PopupEventArgs>
    {
    }

    public class PopupEventArgs : EventArgs
    {
        public String Message { get; set; }
        public SolidColorBrush Background { get; set; }
        public Int32 ActiveTime { get; set; }
    }
}
