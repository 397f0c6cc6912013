/*
 * Declares nine attached brush properties that let markup or code attach hover, pressed, disabled
 * and selected colours to any FrameworkElement. Each property is registered on ColorAssist with a
 * null default and the Inherits option, so a brush set on a container flows down to every
 * descendant that has no value of its own. Reading and writing go through static Get/Set pairs
 * that call the element's GetValue and SetValue, and these names follow the pattern XAML uses to
 * resolve attached syntax such as ColorAssist.HoverBackgroundBrush. The values themselves live in
 * each element's property store, not in this class.
 */
namespace Lanterex.Windows.Controls.Sync.Colors
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Attached properties need an owner type but no instance, so the class holds only registration
    /// identifiers and accessor pairs.
    /// </summary>
    public static class ColorAssist
    {
        /// <summary>
        /// With a null default, GetHoverBackgroundBrush returns null when neither the element nor
        /// any ancestor has a brush set.
        /// </summary>
        private static readonly Brush DefaultHoverBackgroundBrush = null;
        /// <summary>
        /// Inherits makes the value propagate down the element tree: set a red brush on a Window
        /// and a Button inside it with no value of its own reads red, while a Button that sets blue
        /// reads blue and passes blue on to its own children.
        /// </summary>
        public static DependencyProperty HoverBackgroundBrushProperty = DependencyProperty.RegisterAttached("HoverBackgroundBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultHoverBackgroundBrush,
                FrameworkPropertyMetadataOptions.Inherits));


        /// <summary>
        /// A null element throws NullReferenceException; the cast itself cannot fail because the
        /// property accepts only a Brush or null.
        /// </summary>
        public static Brush GetHoverBackgroundBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(HoverBackgroundBrushProperty);
        }

        /// <summary>
        /// Passing null stores a local null, which still overrides any inherited brush; calling
        /// ClearValue on the element is what lets inheritance apply again.
        /// </summary>
        public static void SetHoverBackgroundBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(HoverBackgroundBrushProperty, value);
        }


        /// <summary>
        /// Registered like the hover background, so an unset foreground is also null and inherited
        /// from the nearest ancestor that sets one.
        /// </summary>
        private static readonly Brush DefaultHoverForegroundBrush = null;
        public static DependencyProperty HoverForegroundBrushProperty = DependencyProperty.RegisterAttached("HoverForegroundBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultHoverForegroundBrush,
                FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetHoverForegroundBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(HoverForegroundBrushProperty);
        }

        public static void SetHoverForegroundBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(HoverForegroundBrushProperty, value);
        }


        /// <summary>
        /// The hover border follows the same null-default, inherited registration, so one brush on
        /// a panel reaches every child without a local value.
        /// </summary>
        private static readonly Brush DefaultHoverBorderBrush = null;
        public static DependencyProperty HoverBorderBrushProperty = DependencyProperty.RegisterAttached("HoverBorderBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultHoverBorderBrush,
                FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetHoverBorderBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(HoverBorderBrushProperty);
        }

        public static void SetHoverBorderBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(HoverBorderBrushProperty, value);
        }


        /// <summary>
        /// Only a pressed background is declared; there is no pressed foreground or border property
        /// in this class.
        /// </summary>
        private static readonly Brush DefaultPressedBackgroundBrush = null;
        public static DependencyProperty PressedBackgroundBrushProperty = DependencyProperty.RegisterAttached("PressedBackgroundBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultPressedBackgroundBrush,
                FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetPressedBackgroundBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(PressedBackgroundBrushProperty);
        }

        public static void SetPressedBackgroundBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(PressedBackgroundBrushProperty, value);
        }


        /// <summary>
        /// The three disabled brushes mirror the three hover brushes, each registered separately so
        /// they can be set and inherited independently.
        /// </summary>
        private static readonly Brush DefaultDisabledBackgroundBrush = null;
        public static DependencyProperty DisabledBackgroundBrushProperty = DependencyProperty.RegisterAttached("DisabledBackgroundBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultDisabledBackgroundBrush,
                FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetDisabledBackgroundBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(DisabledBackgroundBrushProperty);
        }

        public static void SetDisabledBackgroundBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(DisabledBackgroundBrushProperty, value);
        }


        /// <summary>
        /// A local value on a descendant wins over one inherited from any ancestor, however far up
        /// it was set.
        /// </summary>
        private static readonly Brush DefaultDisabledForegroundBrush = null;
        public static DependencyProperty DisabledForegroundBrushProperty = DependencyProperty.RegisterAttached("DisabledForegroundBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultDisabledForegroundBrush,
                FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetDisabledForegroundBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(DisabledForegroundBrushProperty);
        }

        public static void SetDisabledForegroundBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(DisabledForegroundBrushProperty, value);
        }


        /// <summary>
        /// The last of the disabled brushes, with the same null default as the others.
        /// </summary>
        private static readonly Brush DefaultDisabledBorderBrush = null;
        public static DependencyProperty DisabledBorderBrushProperty = DependencyProperty.RegisterAttached("DisabledBorderBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultDisabledBorderBrush,
                FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetDisabledBorderBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(DisabledBorderBrushProperty);
        }

        public static void SetDisabledBorderBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(DisabledBorderBrushProperty, value);
        }


        /// <summary>
        /// The selected brushes cover background and foreground only; there is no selected border
        /// property here.
        /// </summary>
        private static readonly Brush DefaultSelectedBackgroundBrush = null;
        public static DependencyProperty SelectedBackgroundBrushProperty = DependencyProperty.RegisterAttached("SelectedBackgroundBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultSelectedBackgroundBrush,
                FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetSelectedBackgroundBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(SelectedBackgroundBrushProperty);
        }

        public static void SetSelectedBackgroundBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(SelectedBackgroundBrushProperty, value);
        }


        /// <summary>
        /// Like every property in this class, an unset selected foreground reads as null.
        /// </summary>
        private static readonly Brush DefaultSelectedForegroundBrush = null;
        public static DependencyProperty SelectedForegroundBrushProperty = DependencyProperty.RegisterAttached("SelectedForegroundBrush",
            typeof(Brush), typeof(ColorAssist), new FrameworkPropertyMetadata(DefaultSelectedForegroundBrush,
                FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetSelectedForegroundBrush(FrameworkElement element)
        {
            return (Brush)element.GetValue(SelectedForegroundBrushProperty);
        }

        /// <summary>
        /// Setting this on a container styles every descendant that does not override it, because
        /// of the Inherits option.
        /// </summary>
        public static void SetSelectedForegroundBrush(FrameworkElement element, Brush value)
        {
            element.SetValue(SelectedForegroundBrushProperty, value);
        }
    }
}
