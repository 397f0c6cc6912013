namespace Lanterex.Windows.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for TieSelectionControl.xaml
    /// </summary>
    public partial class TieSelectionControl : UserControl
    {
        /// <summary>
        /// The <see cref="DependencyProperty"/> to get and set the is audio checked state.
        /// </summary>
        public static readonly DependencyProperty IsAudioCheckedProperty
            = DependencyProperty.Register("IsAudioChecked",
                                          typeof(bool),
                                          typeof(TieSelectionControl),
                                          new PropertyMetadata(true));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="IsVideoChecked"/> property.
        /// </summary>
        public static readonly DependencyProperty IsVideoCheckedProperty
            = DependencyProperty.Register("IsVideoChecked",
                                          typeof(bool),
                                          typeof(TieSelectionControl),
                                          new PropertyMetadata(true, OnVideoPropertyChanged));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="IsUntieChecked"/> property.
        /// </summary>
        public static readonly DependencyProperty IsUntieCheckedProperty
            = DependencyProperty.Register("IsUntieChecked",
                                          typeof(bool),
                                          typeof(TieSelectionControl),
                                          new PropertyMetadata(default(bool)));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="IsRAChecked"/> property.
        /// </summary>
        public static readonly DependencyProperty IsRACheckedProperty
            = DependencyProperty.Register("IsRAChecked",
                                          typeof(bool),
                                          typeof(TieSelectionControl),
                                          new PropertyMetadata(default(bool)));
        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="IsUSBChecked"/> property.
        /// </summary>
        public static readonly DependencyProperty IsUSBCheckedProperty
            = DependencyProperty.Register("IsUSBChecked",
                                          typeof(bool),
                                          typeof(TieSelectionControl),
                                          new PropertyMetadata(true, OnUSBPropertyChanged));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="IsHIDChecked"/> property.
        /// </summary>
        public static readonly DependencyProperty IsHIDCheckedProperty
            = DependencyProperty.Register("IsHIDChecked",
                                          typeof(bool),
                                          typeof(TieSelectionControl),
                                          new PropertyMetadata(false));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="IsUnTieButtonVisibility"/> property.
        /// </summary>
        public static readonly DependencyProperty IsUnTieButtonVisibilityProperty
            = DependencyProperty.Register("IsUnTieButtonVisibility",
                                          typeof(bool),
                                          typeof(TieSelectionControl),
                                          new PropertyMetadata(false));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="AudioColor"/> property.
        /// </summary>
        public static readonly DependencyProperty AudioColorProperty
            = DependencyProperty.Register("AudioColor",
                                           typeof(Brush),
                                           typeof(TieSelectionControl),
                                           new PropertyMetadata((SolidColorBrush)new BrushConverter().ConvertFrom("#F12B52")));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="VideoColor"/> property.
        /// </summary>
        public static readonly DependencyProperty VideoColorProperty
            = DependencyProperty.Register("VideoColor",
                                           typeof(Brush),
                                           typeof(TieSelectionControl),
                                           new PropertyMetadata((SolidColorBrush)new BrushConverter().ConvertFrom("#26BC2C")));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="RAColor"/> property.
        /// </summary>
        public static readonly DependencyProperty RAColorProperty
            = DependencyProperty.Register("RAColor",
                                           typeof(Brush),
                                           typeof(TieSelectionControl),
                                           new PropertyMetadata((SolidColorBrush)new BrushConverter().ConvertFrom("#DFDFDF")));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="USBColor"/> property.
        /// </summary>
        public static readonly DependencyProperty USBColorProperty
            = DependencyProperty.Register("USBColor",
                                           typeof(Brush),
                                           typeof(TieSelectionControl),
                                           new PropertyMetadata((SolidColorBrush)new BrushConverter().ConvertFrom("#2D63B5")));

        /// <summary>
        /// The <see cref="DependencyProperty"/> to be assigned to the <see cref="HIDColor"/> property.
        /// </summary>
        public static readonly DependencyProperty HIDColorProperty
            = DependencyProperty.Register("HIDColor",
                                           typeof(Brush),
                                           typeof(TieSelectionControl),
                                           new PropertyMetadata((SolidColorBrush)new BrushConverter().ConvertFrom("#BC5DA3")));

        public static DependencyProperty CommandProperty
           = DependencyProperty.Register("Command",
                                          typeof(ICommand),
                                          typeof(TieSelectionControl),
                                          new PropertyMetadata(null));

        /// <summary>
        ///  Initializes a new instance of the <see cref="TieSelectionControl"/> class.
        /// </summary>
        public TieSelectionControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the AudioColor state is checked. This is a dependency property.
        /// </summary>
        public bool IsAudioChecked
        {
            get
            {
                return (bool)this.GetValue(IsAudioCheckedProperty);
            }

            set
            {
                this.SetValue(IsAudioCheckedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the video radio button is checked. This is a dependency property.
        /// </summary>
        public bool IsVideoChecked
        {           
            get
            {
                return (bool)this.GetValue(IsVideoCheckedProperty);
            }

            set
            {
                this.SetValue(IsVideoCheckedProperty, value);
            }
        }
 
        /// <summary>
        /// This method will be invoked when the dependency property <see cref="IsVideoChecked"/> is chnaged.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> whose property value is modified.</param>
        /// <param name="e">The event data.</param>
        private static void OnVideoPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tieSelectionControl = d as TieSelectionControl;
           
            if (!((bool) e.NewValue) && tieSelectionControl.IsUSBChecked)
            {
                tieSelectionControl.IsUSBChecked = false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the untie radio button is checked. This is a dependency property.
        /// </summary>
        public bool IsUntieChecked
        {
            get
            {
                return (bool)this.GetValue(IsUntieCheckedProperty);
            }

            set
            {
                this.SetValue(IsUntieCheckedProperty, value);
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the RA radio button is checked. This is a dependency property.
        /// </summary>
        public bool IsRAChecked
        {
            get
            {
                return (bool)this.GetValue(IsRACheckedProperty);
            }

            set
            {
                this.SetValue(IsRACheckedProperty, value);
            }
        }

        /// <summary>
        /// This method will be invoked when the dependency property <see cref="IsUSBChecked"/> is chnaged.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> whose property value is modified.</param>
        /// <param name="e">The event data.</param>
        private static void OnUSBPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tieSelectionControl = d as TieSelectionControl;

            if ((bool)e.NewValue && !tieSelectionControl.IsVideoChecked)
            {
                tieSelectionControl.IsVideoChecked = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the USB radio button is checked. This is a dependency property.
        /// </summary>
        public bool IsUSBChecked
        {
            get
            {
                return (bool)this.GetValue(IsUSBCheckedProperty);
            }

            set
            {
                this.SetValue(IsUSBCheckedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the HID radio button is checked. This is a dependency property.
        /// </summary>
        public bool IsHIDChecked
        {
            get
            {
                return (bool)this.GetValue(IsHIDCheckedProperty);
            }

            set
            {
                this.SetValue(IsHIDCheckedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the UnTie button has to be visible. This is a dependency property.
        /// </summary>
        public bool IsUnTieButtonVisibility
        {
            get
            {
                return (bool)this.GetValue(IsUnTieButtonVisibilityProperty);
            }

            set
            {
                this.SetValue(IsUnTieButtonVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the background color of the Audio. This is a dependency property.
        /// </summary>
        public Brush AudioColor
        {
            get
            {
                return (Brush)this.GetValue(AudioColorProperty);
            }

            set
            {
                this.SetValue(AudioColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Video color. This is a dependency property.
        /// </summary>
        public Brush VideoColor
        {
            get
            {
                return (Brush)this.GetValue(VideoColorProperty);
            }

            set
            {
                this.SetValue(VideoColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the background color of the RA. This is a dependency property.
        /// </summary>
        public Brush RAColor
        {
            get
            {
                return (Brush)this.GetValue(RAColorProperty);
            }

            set
            {
                this.SetValue(RAColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the background USB color. This is a dependency property.
        /// </summary>
        public Brush USBColor
        {
            get
            {
                return (Brush)this.GetValue(USBColorProperty);
            }

            set
            {
                this.SetValue(USBColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the background color of the HID. This is a dependency property.
        /// </summary>
        public Brush HIDColor
        {
            get
            {
                return (Brush)this.GetValue(HIDColorProperty);
            }

            set
            {
                this.SetValue(HIDColorProperty, value);
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)this.GetValue(CommandProperty);
            }
            set
            {
                this.SetValue(CommandProperty, value);
            }
        }
    }
}
