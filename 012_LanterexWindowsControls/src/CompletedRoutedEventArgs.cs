/*
 * Data of EditableLabel.Completed: what ended the edit, and the text before and after it.
 */
namespace Lanterex.Windows.Controls
{
    using System.Windows;

    public class CompletedRoutedEventArgs : RoutedEventArgs
    {
        public CompletedRoutedEventArgs(RoutedEvent routedEvent, CompletedChangeType changeType, string oldValue, string newValue)
            : base(routedEvent)
        {
            ChangeType = changeType;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public CompletedChangeType ChangeType { get; private set; }

        public string OldValue { get; private set; }

        public string NewValue { get; private set; }
    }
}
