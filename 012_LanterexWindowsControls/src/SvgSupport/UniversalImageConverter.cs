/*
 * Turns an image path or URI (file, pack or web) into an ImageSource for VectorImage: an .svg
 * document is rendered with the Svg package, any other format is decoded by WPF.
 */
namespace Lanterex.Windows.Controls.SvgSupport
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    public class UniversalImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // A null, empty or non-string value gives a null image.
            if (string.IsNullOrEmpty(text))
                return null;

            var uri = new Uri(text, UriKind.RelativeOrAbsolute);
            // Only the extension picks the path, compared without case: "logo.SVG" is rendered by
            // Svg. Anything else goes to BitmapImage with the URI.
            if (!text.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
                return new BitmapImage(uri);

            using (var stream = OpenStream(uri))
            using (var bitmap = Svg.SvgDocument.Open<Svg.SvgDocument>(stream).Draw())
            using (var png = new MemoryStream())
            {
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                png.Position = 0;
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole PNG during EndInit, so the memory stream can be disposed
                // when the using block ends. Freeze lets the image be used from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = png;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static Stream OpenStream(Uri uri)
        {
            // Relative and pack URIs are read from the application's resources.
            if (!uri.IsAbsoluteUri || uri.Scheme == "pack")
                return Application.GetResourceStream(uri).Stream;
            if (uri.IsFile)
                return File.OpenRead(uri.LocalPath);
            // Web images are downloaded synchronously, blocking the caller until the stream opens.
            return new System.Net.Http.HttpClient().GetStreamAsync(uri).GetAwaiter().GetResult();
        }
    }
}
