/*
 * Wraps a single Image as its content and relays its own Source, Stretch, StretchDirection, Width
 * and Height to it through bindings whose source is the control itself. Source is a string that a
 * shared UniversalImageConverter turns into the image source inside the binding, so every change
 * to Source runs the conversion again. The constructor first creates the image and sets it as
 * content, then applies the defaults, and then wires up the bindings.
 */
namespace Lanterex.Windows.Controls.SvgSupport
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    public class VectorImage : ContentControl
    {
        /// <summary>
        /// Registered under the name "Source", which is the binding path used in the constructor.
        /// The path must match this registered name, not the field name.
        /// </summary>
        public static readonly DependencyProperty SourceUriProperty =
            DependencyProperty.Register("Source", typeof(string), typeof(VectorImage));

        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register("Stretch", typeof(Stretch), typeof(VectorImage));

        public static readonly DependencyProperty StretchDirectionProperty =
            DependencyProperty.Register("StretchDirection", typeof(StretchDirection), typeof(VectorImage));

        /// <summary>
        /// One converter instance is shared by every VectorImage.
        /// </summary>
        private static readonly UniversalImageConverter SvgConverter = new UniversalImageConverter();

        private readonly Image _image;

        public string Source
        {
            get
            {
                return (string)GetValue(SourceUriProperty);
            }

            set
            {
                SetValue(SourceUriProperty, value);
            }
        }

        public Stretch Stretch
        {
            get
            {
                return (Stretch)GetValue(StretchProperty);
            }

            set
            {
                SetValue(StretchProperty, value);
            }
        }

        public StretchDirection StretchDirection
        {
            get
            {
                return (StretchDirection)GetValue(StretchDirectionProperty);
            }

            set
            {
                SetValue(StretchDirectionProperty, value);
            }
        }

        public VectorImage()
        {
            _image = new Image();

            Content = _image;

            SetDefaults();

            AddBindingToImage("Source", Image.SourceProperty, SvgConverter);
            AddBindingToImage("Stretch", Image.StretchProperty);
            AddBindingToImage("StretchDirection", Image.StretchDirectionProperty);
            // Binding Width and Height means an unset (NaN) size on the control leaves the image
            // unsized as well.
            AddBindingToImage("Width", WidthProperty);
            AddBindingToImage("Height", HeightProperty);
        }

        private void SetDefaults()
        {
            // These are local values, so they take precedence over style setters for these
            // properties. Only explicit sets or bindings on the control replace them.
            StretchDirection = StretchDirection.Both;
            Stretch = Stretch.Uniform;
        }

        private void AddBindingToImage(string bindingPath, DependencyProperty targetProperty, IValueConverter converter = null)
        {
            // The path names a property of this control. A null converter passes the value through
            // unchanged.
            var binding = new Binding(bindingPath)
                              {
                                  Source = this,
                                  Converter = converter
                              };

            _image.SetBinding(targetProperty, binding);
        }
    }
}
