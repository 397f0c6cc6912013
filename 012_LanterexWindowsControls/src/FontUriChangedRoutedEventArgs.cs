/*
 * Data of FontUriChanged: the file the chosen font comes from, as a URI and as a local path.
 */
namespace Lanterex.Windows.Controls
{
    using System;
    using System.Windows;

    public class FontUriChangedRoutedEventArgs : RoutedEventArgs
    {
        public FontUriChangedRoutedEventArgs(RoutedEvent routedEvent, Uri fontUri)
            : base(routedEvent)
        {
            FontUri = fontUri;
        }

        public Uri FontUri { get; private set; }

        public string FontPath
        {
            get { return FontUri == null ? null : (FontUri.IsFile ? FontUri.LocalPath : FontUri.ToString()); }
        }
    }
}
