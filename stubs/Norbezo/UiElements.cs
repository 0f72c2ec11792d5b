// Stand-in for the maker's UI library (Norbezo, not available here): message box, lists and the
// applications' loop panel, as plain WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Norbezo.UiElements
{
    public static class DymMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageBoxText, caption, button);
        }
    }
}

namespace Norbezo.UiElements.DataLists
{
    /// <summary>
    /// A list that runs SelectionChangedCommand each time an item becomes selected. Its items take
    /// their own release, so a tap on an item does not reach the list's blank space.
    /// </summary>
    public class ItemsList : ListBox
    {
        public static readonly DependencyProperty SelectionChangedCommandProperty =
            DependencyProperty.Register("SelectionChangedCommand", typeof(ICommand), typeof(ItemsList), new PropertyMetadata(null));

        public ICommand SelectionChangedCommand
        {
            get { return (ICommand)GetValue(SelectionChangedCommandProperty); }
            set { SetValue(SelectionChangedCommandProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null && SelectionChangedCommand != null && SelectionChangedCommand.CanExecute(SelectedItem))
                SelectionChangedCommand.Execute(SelectedItem);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ItemsListItem();
        }
    }

    /// <summary>
    /// An item of ItemsList: it marks its own release handled.
    /// </summary>
    public class ItemsListItem : ListBoxItem
    {
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            e.Handled = true;
        }

        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);
            e.Handled = true;
        }
    }

    /// <summary>
    /// A list whose selection moves one item per swipe, wrapping at both ends; the selected item is
    /// brought into view.
    /// </summary>
    public class LoopingListBox : ItemsList
    {
        private const double SwipeThreshold = 50;

        private double _translationX;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null)
                ScrollIntoView(SelectedItem);
        }

        public void LoopPanel_OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            _translationX = 0;
        }

        public void LoopPanel_OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
        }

        public void LoopPanel_OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            _translationX = e.CumulativeManipulation.Translation.X;
        }

        public void LoopPanel_OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            if (Items.Count > 0 && System.Math.Abs(_translationX) > SwipeThreshold)
            {
                int step = _translationX < 0 ? 1 : -1;
                SelectedIndex = (SelectedIndex + step + Items.Count) % Items.Count;
            }
            _translationX = 0;
        }
    }
}

namespace Norbezo.UiElements.Panels
{
    /// <summary>
    /// Lays the applications out side by side.
    /// </summary>
    public class LoopPanel : StackPanel
    {
        public LoopPanel()
        {
            Orientation = Orientation.Horizontal;
        }
    }
}
