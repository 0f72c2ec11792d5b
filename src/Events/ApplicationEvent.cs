/*
 * Defines a Prism pub-sub event whose payload carries an application model, a sender object and a
 * closed flag.
 */
using Launcher.Core.Models;
using Prism.Events;
using System;

namespace Launcher.Core.Events
{
    public class ApplicationEvent : PubSubEvent<ApplicationEventArgs>
    {
    }

    public class ApplicationEventArgs : EventArgs
    {
        public ApplicationModel App { get; set; }
        public Object Sender { get; set; }
        public Boolean Closed { get; set; }
    }
}
