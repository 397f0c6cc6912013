using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Lanterex.Windows.Controls
{
    #region FontDialog
    /// <summary>
    /// Implements a font selection dialog, which is similar to the ones found in Word and other applications.
    /// </summary>
    public partial class FontDialog : System.Windows.Window
    {

        #region ctor

        /// <summary>
        /// Default ctor.
        /// </summary>
        public FontDialog()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(FontDialog_Loaded);
            Unloaded += new RoutedEventHandler(FontDialog_Unloaded);
        }

        /// <summary>
        /// Shows a dialog with selected fonts and size being shown.
        /// </summary>
        public FontDialog(bool showAvailableFontSizes)
            : this()
        {
            ShowAvailableFontSizes = showAvailableFontSizes;
        }

        /// <summary>
        /// Shows a dialog with selected fonts and size being shown with provided sample text.
        /// </summary>
        /// <param name="showAvailableFontSizes">Indicates whether the available font sizes should be shown</param>
        /// <param name="sampleText">Sample text to use instead of default one</param>
        public FontDialog(bool showAvailableFontSizes, string sampleText)
            : this(showAvailableFontSizes)
        {
            PreviewSampleText = sampleText;
        }

        /// <summary>
        /// Shows a dialog with selected fonts and size being shown and may show a preview of the selected font
        /// with the given sample text.
        /// </summary>
        /// <param name="sampleText">Sample text to use instead of default one</param>
        public FontDialog(string sampleText)
            : this()
        {
            PreviewSampleText = sampleText;
        }

        #endregion


        /// <summary>
        /// Returns the path of the selected font file.
        /// </summary>
        public string SelectedFontPath
        {
            get
            {
                return (string)GetValue(SelectedFontPathProperty);
            }
            private set
            {
                SetValue(SelectedFontPathPropertyKey, value);
            }
        }

        private static void OnSelectedFontPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }
        internal static readonly DependencyPropertyKey SelectedFontPathPropertyKey =
         DependencyProperty.RegisterReadOnly("SelectedFontPath", typeof(string), typeof(FontDialog),
                                                    new FrameworkPropertyMetadata((string)null,
                                                                                  OnSelectedFontPathPropertyChanged));

        /// <summary>
        /// A dependency property holding the path of the selected font file.
        /// </summary>
        public static readonly DependencyProperty SelectedFontPathProperty =
          SelectedFontPathPropertyKey.DependencyProperty;

        /// <summary>
        /// The routed event to fire when the font Uri has changed.
        /// </summary>
        public static readonly RoutedEvent FontUriChangedEvent =
          EventManager.RegisterRoutedEvent("FontUriChanged", RoutingStrategy.Bubble,
                                           typeof(FontUriChangedRoutedEventHandler), typeof(FontDialog));

        ///<summary>
        /// Handler for the <see cref="FontUriChangedEvent" /> event.
        ///</summary>
        public event FontUriChangedRoutedEventHandler FontUriChanged
        {
            add
            {
                AddHandler(FontUriChangedEvent, value);
            }
            remove
            {
                RemoveHandler(FontUriChangedEvent, value);
            }
        }

        /// <summary>
        /// Event to raise when font uri changes.
        /// </summary>
        protected virtual void OnFontUriChanged(FontUriChangedRoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        /// <summary>
        /// A read/write property. The sample text shown in the font preview.
        /// </summary>
        public string PreviewSampleText
        {
            get
            {
                return _PreviewSampleText;
            }
            set
            {
                _PreviewSampleText = value;
                if (fontPicker != null)
                {
                    fontPicker.PreviewSampleText = value;
                }
            }
        }

        /// <summary>
        /// A read/write property. Overrides the Okay button's text.
        /// </summary>
        public string OkayButtonText
        {
            get { return btnApply.Content.ToString(); }
            set { btnApply.Content = value; }
        }

        /// <summary>
        /// A read/write property. Overrides the Cancel button's text.
        /// </summary>
        public string CancelButtonText
        {
            get { return btnCancel.Content.ToString(); }
            set { btnCancel.Content = value; }

        }


        /// <summary>
        /// A read-only font family property. Gets the font family selected in the dialog.
        /// </summary>
        public FontFamily SelectedFontFamily
        {
            get
            {
                return (FontFamily)GetValue(SelectedFontFamilyProperty);
            }
            private set
            {
                SetValue(SelectedFontFamilyPropertyKey, value);
            }
        }

        private static readonly DependencyPropertyKey SelectedFontFamilyPropertyKey =
         DependencyProperty.RegisterReadOnly("SelectedFontFamily", typeof(FontFamily), typeof(FontDialog),
                                                    new FrameworkPropertyMetadata(null));

        /// <summary>
        /// A dependency property holding the selected family.
        /// </summary>
        public static readonly DependencyProperty SelectedFontFamilyProperty =
          SelectedFontFamilyPropertyKey.DependencyProperty;

        /// <summary>
        /// A read-only font weight property. Gets the font weight selected in the dialog.
        /// </summary>
        public FontWeight SelectedFontWeight
        {
            get
            {
                return (FontWeight)GetValue(SelectedFontWeightProperty);
            }
            private set
            {
                SetValue(SelectedFontWeightPropertyKey, value);
            }
        }

        private static readonly DependencyPropertyKey SelectedFontWeightPropertyKey =
         DependencyProperty.RegisterReadOnly("SelectedFontWeight", typeof(FontWeight), typeof(FontDialog),
                                                    new FrameworkPropertyMetadata(null));

        /// <summary>
        /// A dependency property holding the selected weight.
        /// </summary>
        public static readonly DependencyProperty SelectedFontWeightProperty =
          SelectedFontWeightPropertyKey.DependencyProperty;

        /// <summary>
        /// A read-only font style property. Gets the font style selected in the dialog.
        /// </summary>
        public FontStyle SelectedFontStyle
        {
            get
            {
                return (FontStyle)GetValue(SelectedFontStyleProperty);
            }
            private set
            {
                SetValue(SelectedFontStylePropertyKey, value);
            }
        }

        private static readonly DependencyPropertyKey SelectedFontStylePropertyKey =
         DependencyProperty.RegisterReadOnly("SelectedFontStyle", typeof(FontStyle), typeof(FontDialog),
                                                    new FrameworkPropertyMetadata(null));

        /// <summary>
        /// A dependency property holding the selected style.
        /// </summary>
        public static readonly DependencyProperty SelectedFontStyleProperty =
          SelectedFontStylePropertyKey.DependencyProperty;

        /// <summary>
        /// A read-only font stretch property. Gets the font stretch selected in the dialog.
        /// </summary>
        public FontStretch SelectedFontStretch
        {
            get
            {
                return (FontStretch)GetValue(SelectedFontStretchProperty);
            }
            private set
            {
                SetValue(SelectedFontStretchPropertyKey, value);
            }
        }

        private static readonly DependencyPropertyKey SelectedFontStretchPropertyKey =
         DependencyProperty.RegisterReadOnly("SelectedFontStretch", typeof(FontStretch), typeof(FontDialog),
                                                    new FrameworkPropertyMetadata(null));

        /// <summary>
        /// A dependency property holding the selected stretch.
        /// </summary>
        public static readonly DependencyProperty SelectedFontStretchProperty =
          SelectedFontStretchPropertyKey.DependencyProperty;

        /// <summary>
        /// A read-only font size property. Gets the font size selected in the dialog.
        /// </summary>
        public double SelectedFontSize
        {
            get
            {
                return (double)GetValue(SelectedFontSizeProperty);
            }
            private set
            {
                SetValue(SelectedFontSizePropertyKey, value);
            }
        }

        private static readonly DependencyPropertyKey SelectedFontSizePropertyKey =
         DependencyProperty.RegisterReadOnly("SelectedFontSize", typeof(double), typeof(FontDialog),
                                                    new FrameworkPropertyMetadata((double)0.0));

        /// <summary>
        /// A dependency property holding the selected size.
        /// </summary>
        public static readonly DependencyProperty SelectedFontSizeProperty =
          SelectedFontSizePropertyKey.DependencyProperty;

        /// <summary>
        /// A read/write property. A collection of font sizes that are available for user to select from.
        /// If this property is left empty, the internal font selector will populate a list of sizes.
        /// </summary>
        public IEnumerable<double> FontSizes
        {
            get
            {
                return (IEnumerable<double>)GetValue(FontSizesProperty);
            }
            set
            {
                SetValue(FontSizesProperty, value);
            }
        }

        private static void OnFontSizesPropertyChanged(DependencyObject o,
                                                      DependencyPropertyChangedEventArgs e)
        {
            ((FontDialog)o).OnFontSizesChanged((IEnumerable<double>)e.NewValue);
        }

        private void OnFontSizesChanged(IEnumerable<double> sizes)
        {
            fontPicker.FontSizes = sizes;
        }

        /// <summary>
        /// A collection of font sizes that are available for user to select from. 
        /// If this property is left empty, the internal font selector will populate a list of sizes.
        /// </summary>
        public static readonly DependencyProperty FontSizesProperty =
           DependencyProperty.Register("FontSizes",
                                       typeof(IEnumerable<double>),
                                       typeof(FontDialog),
                                       new FrameworkPropertyMetadata((IEnumerable<double>)null,
                                                                     FrameworkPropertyMetadataOptions.
                                                                         BindsTwoWayByDefault,
                                                                     OnFontSizesPropertyChanged));

        /// <summary>
        /// Backing field of <see cref="PreviewSampleText" />.
        /// </summary>
        private string _PreviewSampleText = string.Empty;

        /// <summary>
        /// A read/write property. If set to true, shows the available font sizes.
        /// </summary>
        public bool ShowAvailableFontSizes
        {
            get
            {
                return (bool)GetValue(ShowAvailableFontSizesProperty);
            }
            set
            {
                SetValue(ShowAvailableFontSizesProperty, value);
            }
        }

        /// <summary>
        /// A dependency property that indicates whether the available font sizes
        /// should be shown on font selection.
        /// </summary>
        public static readonly DependencyProperty ShowAvailableFontSizesProperty =
          DependencyProperty.Register("ShowAvailableFontSizes", typeof(bool), typeof(FontDialog),
          new FrameworkPropertyMetadata(
              (bool)false,
              FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                 OnShowAvailableFontSizesPropertyChanged)
                     );

        private static void OnShowAvailableFontSizesPropertyChanged(
          DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fd = d as FontDialog;
            if (fd == null)
            {
                return;
            }
            if (fd.fontPicker != null)
            {
                fd.fontPicker.OnShowAvailableFontSizesProperty((bool)e.NewValue);
            }
        }

        private void FontDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            fontPicker.FontUriChanged -= new FontUriChangedRoutedEventHandler(fontPicker_FontUriChanged);
            Loaded -= new RoutedEventHandler(FontDialog_Loaded);
            fontPicker.FontFamiliesLoaded -= new EventHandler(fontPicker_FontFamiliesLoaded);
        }

        private void FontDialog_Loaded(object sender, RoutedEventArgs e)
        {
            fontPicker.FontUriChanged += new FontUriChangedRoutedEventHandler(fontPicker_FontUriChanged);
            fontPicker.FontFamiliesLoaded += new EventHandler(fontPicker_FontFamiliesLoaded);
            if (ShowAvailableFontSizes)
            {
                fontPicker.ShowAvailableFontSizes = true;
                fontPicker.OnShowAvailableFontSizesProperty(true);
            }
            else
            {
                fontPicker.ShowAvailableFontSizes = false;
                fontPicker.OnShowAvailableFontSizesProperty(false);
            }
            if (!string.IsNullOrEmpty(PreviewSampleText))
            {
                fontPicker.PreviewSampleText = PreviewSampleText;
            }
        }

        private void fontPicker_FontFamiliesLoaded(object sender, EventArgs e)
        {
            fontPicker.SetDefaultSizeOnLoaded();
        }

        private void fontPicker_FontUriChanged(object sender, FontUriChangedRoutedEventArgs e)
        {
            SetValue(SelectedFontPathPropertyKey, e.FontPath);
            OnFontUriChanged(new FontUriChangedRoutedEventArgs(FontUriChangedEvent, e.FontUri));
        }

        private void OnApplyClick(object sender, RoutedEventArgs e)
        {
            // save config into dialog
            SetValue(SelectedFontFamilyPropertyKey, fontPicker.SelectedFontFamily);
            SetValue(SelectedFontStretchPropertyKey, fontPicker.SelectedFontStretch);
            SetValue(SelectedFontStylePropertyKey, fontPicker.SelectedFontStyle);
            SetValue(SelectedFontWeightPropertyKey, fontPicker.SelectedFontWeight);
            SetValue(SelectedFontSizePropertyKey, fontPicker.SelectedFontSize);
            // close
            DialogResult = true;
        }
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
    #endregion
}
