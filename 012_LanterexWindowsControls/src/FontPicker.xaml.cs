using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Threading;

namespace Lanterex.Windows.Controls {
    /// <summary>
    /// Interaction logic for FontPicker.xaml
    /// </summary>
    public class FontPicker : UserControl, System.Windows.Markup.IComponentConnector {
        public static readonly DependencyProperty SystemFontFamiliesProperty =
            DependencyProperty.Register("SystemFontFamilies", typeof(IEnumerable<FontFamily>), typeof(FontPicker),
            new FrameworkPropertyMetadata(null
            , FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            , new PropertyChangedCallback(OnSystemFontFamiliesPropertyChanged)));

        ///<summary>
        ///Gets an enumeration of <see cref="System.Windows.Media.FontFamily"/> objects that represent the font families on the computer.
        ///</summary>
        public IEnumerable<FontFamily> SystemFontFamilies {
            get { return (IEnumerable<FontFamily>)GetValue(SystemFontFamiliesProperty); }
            set { SetValue(SystemFontFamiliesProperty, value); }
        }

        private static void OnSystemFontFamiliesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            var fontChooser = d as FontPicker;
            if (fontChooser == null) {
                return;
            }
            if (fontChooser._isLoading) {
                return;
            }
            var collection = args.NewValue as IEnumerable<FontFamily>;
            if (collection == null) {
                return;
            }
            fontChooser.InitializeSystemFontFamilies(collection);
        }

        public static readonly DependencyProperty SelectedFontFamilyProperty =
            DependencyProperty.Register("SelectedFontFamily", typeof(FontFamily), typeof(FontPicker),
            new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(OnSelectedFontFamilyPropertyChanged)));

        ///<summary>
        ///Gets or sets the selected font family.
        ///</summary>
        public FontFamily SelectedFontFamily {
            get { return (FontFamily)GetValue(SelectedFontFamilyProperty); }
            set { SetValue(SelectedFontFamilyProperty, value); }
        }

        private static void OnSelectedFontFamilyPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            ((FontPicker)o).OnSelectedFontFamilyChanged(e.NewValue as FontFamily);
        }

        private void OnSelectedFontFamilyChanged(FontFamily family) {
            if (family == null) {
                return;
            }

            FontFamilyListBox.ScrollIntoView(family);
            var item = SelectFontFamilyListItem(family);

            string dn = (item != null ? item.ToString() : FontChooserListBoxItem.getDisplayName(family));
            if (String.Compare(FontFamilyTextBox.Text, dn, true, CultureInfo.CurrentCulture) != 0) {
                FontFamilyTextBox.Text = dn;
            }

            InitializeTypefaceList(family);
        }

        public static readonly DependencyProperty SelectedFontWeightProperty =
            DependencyProperty.Register("SelectedFontWeight", typeof(FontWeight), typeof(FontPicker),
            new FrameworkPropertyMetadata(FontWeights.Normal,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(OnSelectedFontWeightPropertyChanged)));

        public FontWeight SelectedFontWeight {
            get { return (FontWeight)GetValue(SelectedFontWeightProperty); }
            set { SetValue(SelectedFontWeightProperty, value); }
        }

        private static void OnSelectedFontWeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        public static readonly DependencyProperty SelectedFontStyleProperty =
            DependencyProperty.Register("SelectedFontStyle", typeof(FontStyle), typeof(FontPicker),
            new FrameworkPropertyMetadata(FontStyles.Normal,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(OnSelectedFontStylePropertyChanged)));

        ///<summary>
        ///Gets or sets the selected font style.
        ///</summary>
        public FontStyle SelectedFontStyle {
            get { return (FontStyle)GetValue(SelectedFontStyleProperty); }
            set { SetValue(SelectedFontStyleProperty, value); }
        }

        private static void OnSelectedFontStylePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            ((FontPicker)o).OnSelectedFontStyleChanged();
        }

        private void OnSelectedFontStyleChanged() {
            if (SelectedFontFamily == null) {
                return;
            }
            var item = SelectTypefaceListItem(new Typeface(SelectedFontFamily, SelectedFontStyle, SelectedFontWeight, SelectedFontStretch));
            if (item != null) {
                if (item != TypeFaceListBox.SelectedItem) {
                    TypeFaceListBox.SelectedItem = item;
                }
                TypeFaceListBox.ScrollIntoView(item);
            }
        }

        public static readonly DependencyProperty SelectedFontStretchProperty =
            DependencyProperty.Register("SelectedFontStretch", typeof(FontStretch), typeof(FontPicker),
            new FrameworkPropertyMetadata(FontStretches.Normal,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(OnSelectedFontStretchPropertyChanged)));

        ///<summary>
        ///Gets or sets the selected font stretch.
        ///</summary>
        public FontStretch SelectedFontStretch {
            get { return (FontStretch)GetValue(SelectedFontStretchProperty); }
            set { SetValue(SelectedFontStretchProperty, value); }
        }

        private static void OnSelectedFontStretchPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            ((FontPicker)o).OnSelectedFontStretchChanged();
        }

        private void OnSelectedFontStretchChanged() { }

        public static readonly DependencyProperty SelectedFontSizeProperty =
            DependencyProperty.Register("SelectedFontSize", typeof(Double), typeof(FontPicker),
            new FrameworkPropertyMetadata(14d,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(OnSelectedFontSizePropertyChanged)));

        ///<summary>
        ///Gets or sets the selected font size in pixels.
        ///</summary>
        public Double SelectedFontSize {
            get { return (Double)GetValue(SelectedFontSizeProperty); }
            set { SetValue(SelectedFontSizeProperty, value); }
        }

        private static void OnSelectedFontSizePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            ((FontPicker)o).OnSelectedFontSizeChanged((Double)e.NewValue);
        }

        private void OnSelectedFontSizeChanged(Double sizeInPixels) {
            var sizeInPoints = FontSizeListBoxItem.PixelsToPoints(sizeInPixels);

            if (!SelectListItem(FontSizeListBox, sizeInPoints))
                FontSizeListBox.SelectedIndex = -1;

            //update text box
            Double points;
            if (!Double.TryParse(FontSizeTextBox.Text, out points) ||
                !FontSizeListBoxItem.FuzzyEqual(points, sizeInPoints))
                FontSizeTextBox.Text = sizeInPoints.ToString();
        }

        public static readonly DependencyProperty FontSizesProperty =
            DependencyProperty.Register("FontSizes", typeof(IEnumerable<Double>), typeof(FontPicker),
            new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(OnFontSizesPropertyChanged)));

        public IEnumerable<Double> FontSizes {
            get { return (IEnumerable<Double>)GetValue(FontSizesProperty); }
            set { SetValue(FontSizesProperty, value); }
        }

        private static void OnFontSizesPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            ((FontPicker)o).OnFontSizesChanged((IEnumerable<Double>)e.NewValue);
        }

        private void OnFontSizesChanged(IEnumerable<Double> sizes) {
            InitializeFontSizeList(sizes);
        }

        public static readonly DependencyProperty ShowAvailableFontSizesProperty =
            DependencyProperty.Register("ShowAvailableFontSizes", typeof(bool), typeof(FontPicker),
            new FrameworkPropertyMetadata(false
            , FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            , new PropertyChangedCallback(OnShowAvailableFontSizesPropertyChanged)));

        /// <summary>
        /// Shows list of available font sized
        /// </summary>
        public bool ShowAvailableFontSizes {
            get { return (bool)GetValue(ShowAvailableFontSizesProperty); }
            set { SetValue(ShowAvailableFontSizesProperty, value); }
        }

        private static void OnShowAvailableFontSizesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var fontChooser = d as FontPicker;
            if (fontChooser == null) {
                return;
            }
            fontChooser.OnShowAvailableFontSizesProperty((bool)e.NewValue);
        }

        internal void OnShowAvailableFontSizesProperty(bool show) {
            if (show) {
                //update ui show font list
                SizeLabel.Visibility = Visibility.Visible;
                SizeDockPanel.Visibility = Visibility.Visible;
                SizeColumn.Width = new GridLength(60, GridUnitType.Star);
                SizeSampleSeparator.Width = new GridLength(15);
            } else {
                //hide font list
                SizeLabel.Visibility = Visibility.Collapsed;
                SizeDockPanel.Visibility = Visibility.Collapsed;
                SizeColumn.Width = new GridLength(0);
                SizeSampleSeparator.Width = new GridLength(0);
            }
        }

        /// <summary>
        /// Set by consumer to replace default sample Text
        /// </summary>
        public static readonly DependencyProperty PreviewSampleTextProperty =
            DependencyProperty.Register("PreviewSampleText", typeof(string), typeof(FontPicker),
            new FrameworkPropertyMetadata("AaBbYyZz"
            , FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            , new PropertyChangedCallback(OnPreviewSampleTextPropertyChanged)));

        /// <summary>
        /// Replaces default sample Text
        /// </summary>
        public string PreviewSampleText {
            get { return (string)GetValue(PreviewSampleTextProperty); }
            set { SetValue(PreviewSampleTextProperty, value); }
        }

        private static void OnPreviewSampleTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        private TypefaceListBoxItem SelectTypefaceListItem(Typeface typeface) {
            var item = TypeFaceListBox.SelectedItem as TypefaceListBoxItem;
            if (item != null && item.Typeface.Equals(typeface)) {
                return item;
            }
            if (SelectListItem(TypeFaceListBox, new TypefaceListBoxItem(typeface))) {
                return (TypeFaceListBox.SelectedItem as TypefaceListBoxItem);
            }
            return null;
        }

        private FontFamilyListBoxItem SelectFontFamilyListItem(string displayName) {
            var item = FontFamilyListBox.SelectedItem as FontFamilyListBoxItem;
            if (item != null && String.Compare(item.ToString(), displayName, true, CultureInfo.CurrentCulture) == 0) {
                return item;
            }
            if (SelectListItem(FontFamilyListBox, displayName)) {
                return (FontFamilyListBox.SelectedItem as FontFamilyListBoxItem);
            }
            return null;
        }

        private FontFamilyListBoxItem SelectFontFamilyListItem(FontFamily family) {
            var item = FontFamilyListBox.SelectedItem as FontFamilyListBoxItem;
            if (item != null && item.FontFamily.Equals(family)) {
                return item;
            }
            if (SelectListItem(FontFamilyListBox, FontChooserListBoxItem.getDisplayName(family))) {
                return (FontFamilyListBox.SelectedItem as FontFamilyListBoxItem);
            }
            return null;
        }

        /// <summary>
        /// Selects the list item matching the supplied value.
        /// </summary>
        private bool SelectListItem(ListBox list, object value) {
            ItemCollection items = list.Items;

            int bottom = 0;
            int top = items.Count;
            while (bottom < top) {
                int middle = bottom + (top - bottom) / 2;

                int compare = ((IComparable)items[middle]).CompareTo(value);
                if (compare < 0) {
                    bottom = middle + 1;
                } else if (compare > 0) {
                    top = middle;
                } else {
                    list.SelectedIndex = middle;
                    items.MoveCurrentToPosition(middle);
                    list.ScrollIntoView(items[middle]);
                    return true;
                }
            }

            if (items.Count > 0) {
                int position = Math.Min(bottom, items.Count - 1);
                items.MoveCurrentToPosition(position);
                list.ScrollIntoView(items[position]);
            }

            return false;
        }

        /// <summary>
        /// Moves the list selection point.
        /// </summary>
        private void MoveListPosition(ListBox listBox, int distance) {
            int position = listBox.Items.CurrentPosition + distance;
            if (position >= 0 && position < listBox.Items.Count) {
                listBox.Items.MoveCurrentToPosition(position);
                listBox.SelectedIndex = position;
                listBox.ScrollIntoView(listBox.Items[position]);
            }
        }

        private bool _isLoading = false;
        private void InitializeSystemFontFamilies(IEnumerable<FontFamily> familyCollection = null) {
            IOrderedEnumerable<FontFamily> sortedFonts;

            if (familyCollection == null) {
                familyCollection = Fonts.SystemFontFamilies.ToList().AsEnumerable();
            }

            try {
                sortedFonts = familyCollection.OrderBy(w => FontChooserListBoxItem.getDisplayName(w));
                if (sortedFonts == null) {
                    return;
                }
                this.Dispatcher.BeginInvoke((System.Delegate)new System.Action(() => {
                    _isLoading = true;
                    FontFamilyListBox.ItemsSource = null;
                    var fonts = sortedFonts.Cast<FontFamily>().ToList();
                    var familyColl = new List<FontFamilyListBoxItem>(fonts.Count);
                    foreach (var item in fonts) {
                        familyColl.Add(new FontFamilyListBoxItem(item));
                    }
                    FontFamilyListBox.ItemsSource = familyColl.AsEnumerable();
                    for (int i = 0; i <= FontFamilyListBox.Items.Count - 1; i++) {
                        (FontFamilyListBox.Items[i] as FontFamilyListBoxItem).Index = i;
                    }
                    SystemFontFamilies = fonts;
                    var defaultFont = familyColl.Where(f => f.DisplayName == "Arial").FirstOrDefault();
                    if (defaultFont != null) {
                        SelectedFontFamily = defaultFont.FontFamily;
                    } else {
                        SelectedFontFamily = fonts.FirstOrDefault();
                    }
                    if (FontFamiliesLoaded != null)
                        FontFamiliesLoaded(this, EventArgs.Empty);
                    _isLoading = false;
                }), DispatcherPriority.ContextIdle, null);
            } catch {
            }
        }

        private void InitializeTypefaceList(FontFamily family = null) {
            if (family == null) {
                family = SelectedFontFamily;
            }
            if (family != null) {
                var faceCollection = family.GetTypefaces();
                this.Dispatcher.Invoke((System.Delegate)new System.Action(() => {
                    _isLoading = true;
                    TypeFaceListBox.ItemsSource = null;
                    var sortedFaces = faceCollection.OrderBy(w => FontChooserListBoxItem.getDisplayName(w.FaceNames));
                    if (sortedFaces == null) {
                        return;
                    }
                    _isLoading = true;
                    TypeFaceListBox.ItemsSource = null;
                    var faces = sortedFaces.Cast<Typeface>().ToList();
                    var faceColl = new List<TypefaceListBoxItem>(faces.Count);
                    foreach (var item in faces) {
                        faceColl.Add(new TypefaceListBoxItem(item));
                    }
                    faceColl.Sort();
                    TypeFaceListBox.ItemsSource = faceColl.AsEnumerable();
                    var item2 = faceColl.FirstOrDefault();
                    if (item2 != null) {
                        TypeFaceListBox.SelectedItem = item2;
                    }
                    _isLoading = false;
                }), DispatcherPriority.ContextIdle, null);
            }
        }

        internal event EventHandler FontFamiliesLoaded;

        private void InitializeFontSizeList(IEnumerable<Double> sizes = null) {
            if (sizes == null) {
                sizes = CommonlyUsedFontSizes.ToList().AsEnumerable();
            }
            if (sizes == null) {
                return;
            }
            FontSizeListBox.ItemsSource = null;
            var collection = new List<FontSizeListBoxItem>(sizes.Count());
            foreach (Double item in sizes) {
                collection.Add(new FontSizeListBoxItem(item));
            }
            // do not use .AsEnumerable.. want List to sort
            collection.Sort();
            FontSizeListBox.ItemsSource = collection;
            FontSizeListBox.SelectedItem = null;
        }

        internal void SetDefaultSizeOnLoaded() {
            SetSelectedFontUri();
            foreach (var item in FontSizeListBox.Items) {
                if (((FontSizeListBoxItem)item).SizeInPoints == 12) {
                    FontSizeListBox.SelectedItem = item;
                    break;
                }
            }
        }

        private static readonly double[] CommonlyUsedFontSizes = { 3, 4, 5, 6, 6.5, 7, 7.5, 8, 8.5, 9, 9.5, 10, 10.5, 11, 11.5, 12, 12.5, 13, 13.5, 14, 15, 16, 17, 18, 19, 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40, 44, 48, 52, 56, 60, 64, 68, 72, 76, 80, 88, 96, 104, 112, 120, 128, 136, 144 };
        private static readonly double[] DefaultFontSizes = { 8, 9, 10, 11, 12 };

        private int _fontFamilyTextBoxSelectionStart = 0;
        /// <summary>
        /// Font family combobox tracking text selection
        /// </summary>
        private void FontFamilyTextBox_SelectionChanged(object sender, RoutedEventArgs e) {
            _fontFamilyTextBoxSelectionStart = FontFamilyTextBox.SelectionStart;
        }

        private void FontFamilyTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            var text = FontFamilyTextBox.Text;
            FontFamilyListBoxItem item = null;
            if (String.IsNullOrEmpty(text)) {
                TypeFaceListBox.ItemsSource = null;
                if (FontFamilyListBox.SelectedItem != null && (FontFamilyListBox.SelectedItem.GetType() == typeof(FontFamilyListBoxItem))) {
                    item = ((FontFamilyListBoxItem)FontFamilyListBox.SelectedItem);
                    FontFamilyListBox.Items.MoveCurrentToPosition(item.Index);
                    FontFamilyListBox.ScrollIntoView(item);
                    InitializeTypefaceList(((FontFamilyListBoxItem)FontFamilyListBox.SelectedItem).FontFamily);
                }
            } else if (SelectFontFamilyListItem(text) == null && text.Length > _fontFamilyTextBoxSelectionStart) {
                if (FontFamilyTextBox.SelectionStart == text.Length) {
                    item = (FontFamilyListBox.Items.CurrentItem as FontFamilyListBoxItem);
                    if (item != null) {
                        string value = item.ToString();
                        if (String.Compare(text, 0, value, 0, text.Length, true, CultureInfo.CurrentCulture) == 0) {
                            FontFamilyTextBox.Text = value;
                            FontFamilyTextBox.SelectionStart = text.Length;
                            FontFamilyTextBox.SelectionLength = (value.Length - text.Length);
                        }
                    }
                }
            }
        }
        private void FontFamilyListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (_isLoading) {
                return;
            }
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is FontChooserListBoxItem) {
                SelectedFontFamily = ((FontChooserListBoxItem)e.AddedItems[0]).FontFamily;
                SetSelectedFontUri();
            } else if (e.AddedItems.Count == 0) {
                SelectedFontFamily = null;
            }
        }

        private void TypeFaceListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var item = (TypeFaceListBox.SelectedItem as TypefaceListBoxItem);
            if (item != null) {
                SelectedFontWeight = item.FontWeight;
                SelectedFontStretch = item.FontStretch;
                SelectedFontStyle = item.FontStyle;
                SetSelectedFontUri();
            }
        }

        private void TypeFaceTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            var text = TypeFaceTextBox.Text;
            if (String.IsNullOrEmpty(text)) {
                TypeFaceListBox.SelectedItem = null;
                return;
            }

            //check if the beginning of the displayText mataches the entered text
            var item = TypeFaceListBox.Items.Cast<TypefaceListBoxItem>().Where(i => i.DisplayName.StartsWith(text)).FirstOrDefault();
            if (item != null) {
                if (TypeFaceListBox.SelectedItem == item) {
                    TypeFaceListBox.ScrollIntoView(item);
                } else {
                    TypeFaceListBox.SelectedItem = item;
                    //show the part automatically completed in highlighted format  

                    TypeFaceTextBox.SelectionStart = text.Length;
                    TypeFaceTextBox.SelectionLength = item.DisplayName.Length - text.Length;
                    TypeFaceListBox.ScrollIntoView(item);
                }
            } else {
                //No display text matches the user's entry -- we should find the match by doing a text match on the
                //filtered values

                if (text.Length > _typeFaceTextBoxSelectionStart && TypeFaceTextBox.SelectionStart == text.Length) {
                    item = TypeFaceListBox.Items.CurrentItem as TypefaceListBoxItem;
                    if (item != null) {
                        TypeFaceListBox.ScrollIntoView(item);
                        string value = item.ToString();
                        if (String.Compare(text, 0, value, 0, text.Length, true, CultureInfo.CurrentCulture) == 0) {
                            TypeFaceTextBox.Text = value;
                            TypeFaceTextBox.SelectionStart = text.Length;
                            TypeFaceTextBox.SelectionLength = (value.Length - text.Length);
                        }
                    }
                }
            }
        }

        private int _typeFaceTextBoxSelectionStart = 0;
        private void TypeFaceTextBox_SelectionChanged(object sender, RoutedEventArgs e) {
            _typeFaceTextBoxSelectionStart = TypeFaceTextBox.SelectionStart;
        }

        private void FontSizeListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var item = (FontSizeListBox.SelectedItem as FontSizeListBoxItem);
            if (item != null) {
                SelectedFontSize = item.SizeInPixels;
            }
        }

        private void FontSizeTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            Double size;
            if (Double.TryParse(FontSizeTextBox.Text, out size)) {
                double sizeInPix = FontSizeListBoxItem.PointsToPixels(size);
                if (!FontSizeListBoxItem.FuzzyEqual(sizeInPix, SelectedFontSize)) {
                    SelectedFontSize = sizeInPix;
                }
            }
        }

        private void OnComboBoxPreviewKeyDown(object sender, KeyEventArgs e) {
            ListBox listBox = null;
            if (sender == FontFamilyTextBox) {
                listBox = FontFamilyListBox;
            } else if (sender == TypeFaceTextBox) {
                listBox = TypeFaceListBox;
            } else if (sender == FontSizeTextBox) {
                listBox = FontSizeListBox;
            }

            if (listBox == null)
                return;

            switch (e.Key) {
                case Key.Up: {
                        MoveListPosition(listBox, -1);
                        e.Handled = true;
                        break;
                    }

                case Key.Down: {
                        if ((listBox.Items.CurrentPosition == listBox.SelectedIndex)) {
                            MoveListPosition(listBox, 1);
                        } else {
                            MoveListPosition(listBox, 0);
                        }
                        e.Handled = true;
                        break;
                    }
            }
        }

        void OnLoaded(Object sender, RoutedEventArgs e) {
            if (ShowAvailableFontSizes) {
                OnShowAvailableFontSizesProperty(true);
            } else {
                OnShowAvailableFontSizesProperty(false);
            }
        }

        protected override void OnInitialized(EventArgs e) {
            base.OnInitialized(e);

            FontFamilyListBox.SelectionChanged += FontFamilyListBox_SelectionChanged;
            FontFamilyTextBox.SelectionChanged += FontFamilyTextBox_SelectionChanged;
            FontFamilyTextBox.TextChanged += FontFamilyTextBox_TextChanged;
            FontFamilyTextBox.PreviewKeyDown += OnComboBoxPreviewKeyDown;
            TypeFaceListBox.SelectionChanged += TypeFaceListBox_SelectionChanged;
            TypeFaceTextBox.SelectionChanged += TypeFaceTextBox_SelectionChanged;
            TypeFaceTextBox.TextChanged += TypeFaceTextBox_TextChanged;
            TypeFaceTextBox.PreviewKeyDown += OnComboBoxPreviewKeyDown;
            FontSizeTextBox.TextChanged += FontSizeTextBox_TextChanged;
            FontSizeTextBox.PreviewKeyDown += OnComboBoxPreviewKeyDown;
            FontSizeListBox.SelectionChanged += FontSizeListBox_SelectionChanged;
            InitializeSystemFontFamilies();
            InitializeFontSizeList(new List<double>(DefaultFontSizes));
        }

        public FontPicker() {
            InitializeComponent();
            this.Loaded += OnLoaded;
        }

        #region FontUriChanged routed event
        public static readonly RoutedEvent FontUriChangedEvent = EventManager.RegisterRoutedEvent("FontUriChanged", RoutingStrategy.Bubble, typeof(FontUriChangedRoutedEventHandler), typeof(FontPicker));

        public event FontUriChangedRoutedEventHandler FontUriChanged {
            add { AddHandler(FontUriChangedEvent, value); }
            remove { RemoveHandler(FontUriChangedEvent, value); }
        }

        protected virtual void OnFontUriChanged(FontUriChangedRoutedEventArgs e) {
            RaiseEvent(e);
        }

        #endregion FontUriChanged routed event

        private void SetSelectedFontUri() {
            try {
                var typeface = new Typeface(SelectedFontFamily, SelectedFontStyle, SelectedFontWeight, SelectedFontStretch);
                GlyphTypeface glyphTypeface = null;
                if (typeface.TryGetGlyphTypeface(out glyphTypeface)) {
                    OnFontUriChanged(new FontUriChangedRoutedEventArgs(FontUriChangedEvent, glyphTypeface.FontUri));
                }
            } catch { }
        }

        #region InitializeComponent
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Lanterex.Windows.Controls;component/fontpicker/fontpicker.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    this.FontPickerControl = ((Lanterex.Windows.Controls.FontPicker)(target));
                    return;
                case 2:
                    this.FontColumn = ((System.Windows.Controls.ColumnDefinition)(target));
                    return;
                case 3:
                    this.FontStyleSeparator = ((System.Windows.Controls.ColumnDefinition)(target));
                    return;
                case 4:
                    this.StyleColumn = ((System.Windows.Controls.ColumnDefinition)(target));
                    return;
                case 5:
                    this.StyleSizeSeparator = ((System.Windows.Controls.ColumnDefinition)(target));
                    return;
                case 6:
                    this.SizeColumn = ((System.Windows.Controls.ColumnDefinition)(target));
                    return;
                case 7:
                    this.SizeSampleSeparator = ((System.Windows.Controls.ColumnDefinition)(target));
                    return;
                case 8:
                    this.FontLabel = ((System.Windows.Controls.Label)(target));
                    return;
                case 9:
                    this.StyleLabel = ((System.Windows.Controls.Label)(target));
                    return;
                case 10:
                    this.SizeLabel = ((System.Windows.Controls.Label)(target));
                    return;
                case 11:
                    this.SampleLabel = ((System.Windows.Controls.Label)(target));
                    return;
                case 12:
                    this.FontFamilyTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;
                case 13:
                    this.FontFamilyListBox = ((System.Windows.Controls.ListBox)(target));
                    return;
                case 14:
                    this.TypeFaceTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;
                case 15:
                    this.TypeFaceListBox = ((System.Windows.Controls.ListBox)(target));
                    return;
                case 16:
                    this.SizeDockPanel = ((System.Windows.Controls.DockPanel)(target));
                    return;
                case 17:
                    this.FontSizeTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;
                case 18:
                    this.FontSizeListBox = ((System.Windows.Controls.ListBox)(target));
                    return;
                case 19:
                    this.PreviewTextBlock = ((System.Windows.Controls.TextBlock)(target));
                    return;
            }
            this._contentLoaded = true;
        }
        #endregion

        internal Lanterex.Windows.Controls.FontPicker FontPickerControl;

        internal System.Windows.Controls.ColumnDefinition FontColumn;

        internal System.Windows.Controls.ColumnDefinition FontStyleSeparator;

        internal System.Windows.Controls.ColumnDefinition StyleColumn;

        internal System.Windows.Controls.ColumnDefinition StyleSizeSeparator;

        internal System.Windows.Controls.ColumnDefinition SizeColumn;

        internal System.Windows.Controls.ColumnDefinition SizeSampleSeparator;

        internal System.Windows.Controls.Label FontLabel;

        internal System.Windows.Controls.Label StyleLabel;

        internal System.Windows.Controls.Label SizeLabel;

        internal System.Windows.Controls.Label SampleLabel;

        internal System.Windows.Controls.TextBox FontFamilyTextBox;

        internal System.Windows.Controls.ListBox FontFamilyListBox;

        internal System.Windows.Controls.TextBox TypeFaceTextBox;

        internal System.Windows.Controls.ListBox TypeFaceListBox;

        internal System.Windows.Controls.DockPanel SizeDockPanel;

        internal System.Windows.Controls.TextBox FontSizeTextBox;

        internal System.Windows.Controls.ListBox FontSizeListBox;

        internal System.Windows.Controls.TextBlock PreviewTextBlock;

        private bool _contentLoaded;
    }
}
