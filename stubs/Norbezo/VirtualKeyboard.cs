// Stand-in for the maker's UI library (Norbezo, not available here): the on-screen keyboard's keys,
// its view model raising one event per key, and the special keys.
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Norbezo.VirtualKeyboard.Event;
using Prism.Commands;

namespace Norbezo.VirtualKeyboard
{
    public enum ESpecialKey
    {
        Shift,
        Space,
        Validation,
        Back,
        Remove,
        LeftErrow,
        RightArrow
    }

    public static class KeyHelper
    {
        /// <summary>
        /// A command key carries the name of its special key as its value.
        /// </summary>
        public static ESpecialKey GetSpecialKey(IVirtualKeyboardEvent virtualKeyboardEvent)
        {
            return (ESpecialKey)Enum.Parse(typeof(ESpecialKey), virtualKeyboardEvent.GetValue());
        }
    }
}

namespace Norbezo.VirtualKeyboard.Event
{
    public interface IVirtualKeyboardEvent
    {
        bool IsCommandKey { get; }

        string GetValue();
    }

    public delegate void VirtualKeyboardEventHandler(object sender, IVirtualKeyboardEvent virtualKeyboardEvent);
}

namespace Norbezo.VirtualKeyboard.ViewModel
{
    public class VirtualKey : IVirtualKeyboardEvent
    {
        public VirtualKey(string value, bool isCommandKey)
        {
            Value = value;
            IsCommandKey = isCommandKey;
        }

        public string Value { get; private set; }

        public bool IsCommandKey { get; private set; }

        public string GetValue()
        {
            return Value;
        }
    }

    public class VirtualKeyBoardViewModel
    {
        private const string Characters = "1234567890azertyuiopqsdfghjklmwxcvbn";

        public event VirtualKeyboardEventHandler OnVirtualKeyboardEvent;

        public ObservableCollection<VirtualKey> Keys { get; private set; }

        public ICommand KeyCommand { get; private set; }

        public VirtualKeyBoardViewModel()
        {
            Keys = new ObservableCollection<VirtualKey>();
            foreach (char c in Characters)
                Keys.Add(new VirtualKey(c.ToString(), false));
            foreach (ESpecialKey key in new[] { ESpecialKey.Space, ESpecialKey.LeftErrow, ESpecialKey.RightArrow, ESpecialKey.Remove, ESpecialKey.Validation, ESpecialKey.Back })
                Keys.Add(new VirtualKey(key.ToString(), true));

            KeyCommand = new DelegateCommand<IVirtualKeyboardEvent>(OnKey);
        }

        private void OnKey(IVirtualKeyboardEvent key)
        {
            VirtualKeyboardEventHandler handler = OnVirtualKeyboardEvent;
            if (handler != null)
                handler(this, key);
        }
    }
}
