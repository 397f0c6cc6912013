/*
 * Handlers of the controls' routed events.
 */
namespace Lanterex.Windows.Controls
{
    public delegate void ErrorsChangedRoutedEventHandler(object sender, ErrorsChangedRoutedEventArgs e);

    public delegate void InvalidInputCharRoutedEventHandler(object sender, InvalidInputCharRoutedEventArgs e);

    public delegate void CompletedRoutedEventHandler(object sender, CompletedRoutedEventArgs e);

    public delegate void FontUriChangedRoutedEventHandler(object sender, FontUriChangedRoutedEventArgs e);

    /// <summary>
    /// Unlike the other handlers, whose argument types match their names, this one takes
    /// CustomMessageRoutedEventArgs.
    /// </summary>
    public delegate void MaxLengthReceivedRoutedEventHandler(object sender, CustomMessageRoutedEventArgs e);
}
