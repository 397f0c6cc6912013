using System.Windows;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Includes properties describing the arguments of a custom message.
    /// </summary>
    public class CustomMessageRoutedEventArgs : RoutedEventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="CustomMessageRoutedEventArgs"/>.
        /// </summary>
        public CustomMessageRoutedEventArgs() { }

        /// <summary>
        /// Initializes a new instance of <see cref="CustomMessageRoutedEventArgs"/>.
        /// </summary>
        /// <param name="routedEvent">The routed event identifier for this instance of the <see cref="CustomMessageRoutedEventArgs"/> class.</param>
        public CustomMessageRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent) { }

        /// <summary>
        /// Initializes a new instance of <see cref="CustomMessageRoutedEventArgs"/>.
        /// </summary>
        /// <param name="routedEvent">The routed event identifier for this instance of the<see cref="CustomMessageRoutedEventArgs"/> class.</param>
        /// <param name="source">An alternate source that will be reported when the event is handled. This pre-populates the System.Windows.RoutedEventArgs.Source property.</param>
        public CustomMessageRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source) { }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the custom message.
        /// </summary>
        public string CustomMessage { get; set; }

        internal bool UseCustomMessage
        {
            get { return !string.IsNullOrEmpty(CustomMessage); }
        }

        #endregion
    }
}
