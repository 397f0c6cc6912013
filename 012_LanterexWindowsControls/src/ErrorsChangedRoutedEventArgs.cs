using System.Windows;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Includes properties that describe the arguments of the EditableTextBlock.ErrorsChanged events.
    /// </summary>
    public class ErrorsChangedRoutedEventArgs : RoutedEventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ErrorsChangedRoutedEventArgs"/>.
        /// </summary>
        /// <param name="hasErrors">True if the text is invalid, or false if otherwise.</param>
        public ErrorsChangedRoutedEventArgs(bool hasErrors)
        {
            HasErrors = hasErrors;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ErrorsChangedRoutedEventArgs"/>.
        /// </summary>
        /// <param name="routedEvent">The routed event identifier for this instance of the <see cref="ErrorsChangedRoutedEventArgs"/> class.</param>
        /// <param name="hasErrors">True if the text is invalid, or false if otherwise.</param>
        public ErrorsChangedRoutedEventArgs(RoutedEvent routedEvent, bool hasErrors)
            : base(routedEvent)
        {
            HasErrors = hasErrors;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ErrorsChangedRoutedEventArgs"/>.
        /// </summary>
        /// <param name="routedEvent">The routed event identifier for this instance of the <see cref="ErrorsChangedRoutedEventArgs"/> class.</param>
        /// <param name="source">An alternate source that will be reported when the event is handled. This pre-populates the System.Windows.RoutedEventArgs.Source property.</param>
        /// <param name="hasErrors">True if the text is invalid, or false if otherwise.</param>
        public ErrorsChangedRoutedEventArgs(RoutedEvent routedEvent, object source, bool hasErrors)
            : base(routedEvent, source)
        {
            HasErrors = hasErrors;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value representing whether or not there are any validity errors.
        /// </summary>
        public bool HasErrors { get; private set; }

        #endregion
    }
}
