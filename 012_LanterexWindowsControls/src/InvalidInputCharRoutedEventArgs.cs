using System.Windows;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Includes properties that describe the arguments of the EditableTextBlock events involving invalid input char. 
    /// </summary>
    public class InvalidInputCharRoutedEventArgs : RoutedEventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidInputCharRoutedEventArgs"/>.
        /// </summary>
        /// <param name="invalid">A character that's invalid for input.</param>
        /// <param name="customMessage">A custom message intended for the developer.</param>
        public InvalidInputCharRoutedEventArgs(char invalid, string customMessage)
        {
            InvalidCharacter = invalid;
            CustomMessage = customMessage;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidInputCharRoutedEventArgs"/>.
        /// </summary>
        /// <param name="routedEvent">The routed event identifier for this instance of the <see cref="InvalidInputCharRoutedEventArgs"/> class.</param>
        /// <param name="invalid">A character that's invalid for input.</param>
        /// <param name="customMessage">A custom message intended for the developer.</param>
        public InvalidInputCharRoutedEventArgs(RoutedEvent routedEvent, char invalid, string customMessage)
            : base(routedEvent)
        {
            InvalidCharacter = invalid;
            CustomMessage = customMessage;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidInputCharRoutedEventArgs"/>.
        /// </summary>
        /// <param name="routedEvent">The routed event identifier for this instance of the<see cref="InvalidInputCharRoutedEventArgs"/> class.</param>
        /// <param name="source">An alternate source that will be reported when the event is handled. This pre-populates the System.Windows.RoutedEventArgs.Source property.</param>
        /// <param name="invalid">A character that's invalid for input.</param>
        /// <param name="customMessage">A custom message intended for the developer.</param>
        public InvalidInputCharRoutedEventArgs(RoutedEvent routedEvent, object source, char invalid, string customMessage)
            : base(routedEvent, source)
        {
            InvalidCharacter = invalid;
            CustomMessage = customMessage;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the character that's invalid for input.
        /// </summary>
        public char InvalidCharacter { get; private set; }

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
