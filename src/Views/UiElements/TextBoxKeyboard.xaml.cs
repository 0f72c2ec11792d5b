/*
 * Wraps a template TextBox so an on-screen keyboard can type into it. Gaining keyboard focus
 * publishes a KeyboardEvent with GotFocus true and subscribes to key events from the shared
 * keyboard view model; losing focus publishes GotFocus false and unsubscribes. Each key then
 * becomes input on the TextBox: characters and spaces arrive as a TextInput event, and command
 * keys as synthetic key down and up pairs. Unloading disposes the control, which publishes
 * GotFocus false and unsubscribes again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Norbezo.VirtualKeyboard;
using Norbezo.VirtualKeyboard.Event;
using Norbezo.VirtualKeyboard.ViewModel;
using Bellabex.Modules.LockedMenu.Events;
using Launcher.Core.DataManagers;
using Launcher.Core.Helpers;

namespace Launcher.Core.Views.UiElements
{
	/// <summary>
	/// Interaction logic for TextBoxKeyboard.xaml
	/// </summary>
	public class TextBoxKeyboard : Control, IDisposable
	{
		private TextBox _textBox;

		/// <summary>
		/// Bindable options exposed as dependency properties; DigitOnly defaults to false,
		/// WatermarkText to null, TextAlignment to Left and Text to null.
		/// </summary>
		public static readonly DependencyProperty DigitOnlyProperty =
			DependencyProperty.Register("DigitOnly", typeof (bool), typeof (TextBoxKeyboard),
				new PropertyMetadata(false));
		public bool DigitOnly
		{
			get { return (bool)GetValue(DigitOnlyProperty); }
			set { SetValue(DigitOnlyProperty, value); }
		}
		public static readonly DependencyProperty WatermarkTextProperty =
			DependencyProperty.Register("WatermarkText", typeof (string), typeof (TextBoxKeyboard),
				new PropertyMetadata(null));
		public string WatermarkText
		{
			get { return (string)GetValue(WatermarkTextProperty); }
			set { SetValue(WatermarkTextProperty, value); }
		}
		public static readonly DependencyProperty TextAlignmentProperty =
			DependencyProperty.Register("TextAlignment", typeof (TextAlignment), typeof (TextBoxKeyboard),
				new PropertyMetadata(TextAlignment.Left));
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(TextBoxKeyboard),
				new PropertyMetadata(null));
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		static TextBoxKeyboard()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxKeyboard), new FrameworkPropertyMetadata(typeof(TextBoxKeyboard)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Without a template part named TextBox, focus is never hooked, so the on-screen
			// keyboard never feeds this control.
			_textBox = Template.FindName("TextBox", this) as TextBox;
			if (_textBox != null)
			{
				_textBox.GotKeyboardFocus += OnVmKeyboardFocus;
				_textBox.LostKeyboardFocus += OnVmKeyboardFocusLost;
			}

			Unloaded += OnUnloaded;
		}

		private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
		{
			Dispose();
		}

		private void OnVmKeyboardFocusLost(object sender, EventArgs e)
		{
			// Unsubscribing on focus loss pairs with the subscription on focus gain, so after
			// focus leaves, keys stop reaching this box.
			LauncherAggregator.Instance.GetEvent<KeyboardEvent>().Publish(new CustomKeyboardEventArgs {Sender = this, GotFocus = false});
			var vmKeyboard = DataWrapper.KeyBoardViewModel;
			if (vmKeyboard != null)
			{
				vmKeyboard.OnVirtualKeyboardEvent -= ViewModelOnOnVirtualKeyboardEvent;
			}

		}

		private void OnVmKeyboardFocus(object sender, EventArgs e)
		{
			LauncherAggregator.Instance.GetEvent<KeyboardEvent>().Publish(new CustomKeyboardEventArgs {Sender = this, GotFocus = true});
			var vmKeyboard = DataWrapper.KeyBoardViewModel;
			if (vmKeyboard != null)
			{
				vmKeyboard.OnVirtualKeyboardEvent += ViewModelOnOnVirtualKeyboardEvent;
			}

		}

		private void ViewModelOnOnVirtualKeyboardEvent(object sender, IVirtualKeyboardEvent virtualkeyboardevent)
		{
			// Text starts empty. Shift and Validation reach the final TextInput with no text,
			// Space reaches it with a single space, and ordinary keys with whatever GetValue
			// returns.
			string text = string.Empty;
			if (!virtualkeyboardevent.IsCommandKey)
			{
				text = virtualkeyboardevent.GetValue();
			}
			else
			{
				ESpecialKey specialkey = KeyHelper.GetSpecialKey(virtualkeyboardevent);
				// Synthetic key events need the TextBox's presentation source; when it has none,
				// the Return, Back and arrow key events are skipped.
				var source = PresentationSource.FromVisual(_textBox);
				switch (specialkey)
				{
					// Shift and Space break out of the switch to the text input below, Shift with
					// empty text and Space with a space.
					case ESpecialKey.Shift:
						break;
					case ESpecialKey.Space:
						text = " ";
						break;
					case ESpecialKey.Validation:
						if (source != null)
						{
							// A Return down and up pair lets the TextBox and its handlers react as
							// they would to a physical Enter; the case then breaks, so an empty
							// TextInput follows.
							_textBox.RaiseEvent(new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, 0,
								Key.Return) {RoutedEvent = Keyboard.KeyDownEvent});
							_textBox.RaiseEvent(new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, 0,
								Key.Return) {RoutedEvent = Keyboard.KeyUpEvent});
						}
						break;
					case ESpecialKey.Back:
						// Back announces GotFocus false and stops listening, the same steps as
						// focus loss, and returns before any text is raised.
						LauncherAggregator.Instance.GetEvent<KeyboardEvent>().Publish(new CustomKeyboardEventArgs {Sender = this, GotFocus = false});
						DataWrapper.KeyBoardViewModel.OnVirtualKeyboardEvent -= ViewModelOnOnVirtualKeyboardEvent;
						return;
					case ESpecialKey.Remove:
						if (source != null)
						{
							// Remove maps to the Back key, so the TextBox deletes the character
							// before the caret; the arrow cases likewise move the caret one step.
							_textBox.RaiseEvent(new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, 0, Key.Back)
							{
								RoutedEvent = Keyboard.KeyDownEvent
							});
							_textBox.RaiseEvent(new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, 0, Key.Back)
							{
								RoutedEvent = Keyboard.KeyUpEvent
							});
						}
						return;
					case ESpecialKey.LeftErrow:
						if (source != null)
						{
							_textBox.RaiseEvent(new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, 0, Key.Left)
							{
								RoutedEvent = Keyboard.KeyDownEvent
							});
							_textBox.RaiseEvent(new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, 0, Key.Left)
							{
								RoutedEvent = Keyboard.KeyUpEvent
							});
						}
						return;
					case ESpecialKey.RightArrow:
						if (source != null)
						{
							_textBox.RaiseEvent(new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, 0, Key.Right)
							{
								RoutedEvent = Keyboard.KeyDownEvent
							});
							_textBox.RaiseEvent(new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, source, 0, Key.Right)
							{
								RoutedEvent = Keyboard.KeyUpEvent
							});
						}
						return;
					// Any special key outside these seven cases throws.
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
			// The text goes in as a TextInput routed event carrying a TextComposition, as typed
			// text does, so the TextBox inserts it at the caret.
			_textBox.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice,
				new TextComposition(InputManager.Current, _textBox, text)) { RoutedEvent = TextCompositionManager.TextInputEvent });
		}

		public void Dispose()
		{
			// Cleanup runs only when Dispose is called on the control's dispatcher thread.
			if (Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(() =>
				{
					GotKeyboardFocus -= OnVmKeyboardFocus;
					LostKeyboardFocus -= OnVmKeyboardFocusLost;

					// Publishing GotFocus false on disposal tells listeners this box no longer
					// holds focus, even when it was unloaded without first losing focus.
					LauncherAggregator.Instance.GetEvent<KeyboardEvent>().Publish(new CustomKeyboardEventArgs {Sender = this, GotFocus = false});
					var vmKeyboard = DataWrapper.KeyBoardViewModel;
					if (vmKeyboard != null)
					{
						vmKeyboard.OnVirtualKeyboardEvent -= ViewModelOnOnVirtualKeyboardEvent;
					}
					
				});
			}
		}
	}
}
