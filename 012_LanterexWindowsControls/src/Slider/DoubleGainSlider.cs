/*
 * Builds a gain control that joins a fader track and a numeric spinner, both taken from the
 * control template, and turns keyboard and wheel input into stepped changes of the inherited
 * Slider Value. The Slider and DblUpDown setters attach and detach the part handlers whenever
 * OnApplyTemplate looks the parts up again. Stepping works by setting SmallChange or LargeChange
 * for a moment, calling the base step method, and then putting the step back to 1. Tab moves focus
 * between track and spinner in a fixed order, text typed in the spinner is copied into
 * ValueString, and presses on the spinner or thumb are raised again as this control's own routed
 * events.
 */
namespace Lanterex.Windows.Controls.Slider
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;
  using Lanterex.Windows.Controls.Core;
  using Lanterex.Windows.Controls.Primitives;

  [TemplatePart( Name = "PART_UpDown", Type = typeof( DoubleUpDown ) )]
  [TemplatePart( Name = "PART_TrackSlider", Type = typeof( TrackSlider ) )]
  public class DoubleGainSlider : System.Windows.Controls.Slider, IGainSlider
  {
    #region Constants

    internal const string PartBorder = "PART_Border";
    internal const string PartGrid = "PART_Grid";

    #endregion Constants

    #region Fields

    /// <summary>
    /// Step sizes in dB: 5 for PageUp/PageDown, 0.1 for fine steps, and 1, which is the value
    /// SmallChange or LargeChange is set back to after every temporary change below.
    /// </summary>
    internal static double Five_dB = 5;
    internal static double One_dB = 1;
    internal static double Point_ZeroOne_dB = .1;

    private DoubleUpDown _DblUpDown;
    private TrackSlider _Slider;
    /// <summary>
    /// Cleared at the start of every spinner key press and not read anywhere else in this class.
    /// </summary>
    private bool _IsNonEnglishChar;

    #endregion Fields

    #region Dependency Properties

    /// <summary>
    /// Binds two-way by default, so a binding on ValueString receives the spinner's text each time
    /// ProtectedTextBox_TextChanged copies it.
    /// </summary>
    public static readonly DependencyProperty ValueStringProperty =
      DependencyProperty.Register( "ValueString", typeof( string ),
        typeof( DoubleGainSlider ),
        new FrameworkPropertyMetadata( string.Empty,
          FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

    public static readonly DependencyProperty AcceptOnlyASCIICharactersProperty =
      DependencyProperty.Register( "AcceptOnlyASCIICharacters", typeof( bool ),
        typeof( DoubleGainSlider ), new PropertyMetadata( true, null ) );

    public static readonly DependencyProperty FormatStringProperty =
      DependencyProperty.Register( "FormatString", typeof( string ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( "F1" ) );

    public static readonly DependencyProperty LabelDisplayTypeProperty =
      DependencyProperty.Register( "LabelDisplayType", typeof( LabelDisplayType ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( LabelDisplayType.EndCapsAndKeyValueMarkers ) );

    public static readonly DependencyProperty LablePlacementProperty =
      DependencyProperty.Register( "LablePlacement", typeof( LablePlacement ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( LablePlacement.Right ) );

    public static readonly DependencyProperty LableSuffixProperty =
      DependencyProperty.Register( "LableSuffix", typeof( string ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( string.Empty ) );

    public static readonly DependencyProperty CustomMinLabelProperty =
      DependencyProperty.Register( "CustomMinLabel", typeof( string ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( string.Empty ) );

    public static readonly DependencyProperty CustomMaxLabelProperty =
      DependencyProperty.Register( "CustomMaxLabel", typeof( string ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( string.Empty ) );

    public static readonly DependencyProperty UseCustomMinMaxLabelsProperty =
      DependencyProperty.Register( "UseCustomMinMaxLabels", typeof( bool ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( false, OnUseCustomMinMaxLabelsPropertyChanged ) );

    public static readonly DependencyProperty TextBoxSpinnerSuffixProperty =
      DependencyProperty.Register( "TextBoxSpinnerSuffix", typeof( string ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( "dB" ) );

    /// <summary>
    /// MinMaxForeground, TickValueForeground, LargeTickWidth, LargeTickShadowColor,
    /// KeyValueMarkers, HideSmallTicks, HideMediumTicks and UseCustomMinMaxLabels register change
    /// callbacks that call RefreshLayout, so the control redraws when any of them changes.
    /// </summary>
    public static readonly DependencyProperty MinMaxForegroundProperty =
      DependencyProperty.Register( "MinMaxForeground", typeof( Brush ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( new SolidColorBrush( Color.FromArgb( 50, 0, 0, 0 ) ), OnMinMaxForegroundPropertyChanged ) );

    public static readonly DependencyProperty TickValueForegroundProperty =
      DependencyProperty.Register( "TickValueForeground", typeof( Brush ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( new SolidColorBrush( Color.FromArgb( 50, 0, 0, 0 ) ), OnTickValueForegroundPropertyChanged ) );

    public static readonly DependencyProperty SmallTickColorProperty =
      DependencyProperty.Register( "SmallTickColor", typeof( Color ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( Color.FromArgb( 255, 110, 110, 110 ) ) );

    public static readonly DependencyProperty LargeTickColorProperty =
      DependencyProperty.Register( "LargeTickColor", typeof( Color ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( Color.FromArgb( 255, 110, 110, 110 ) ) );

    public static readonly DependencyProperty LargeTickWidthProperty =
      DependencyProperty.Register( "LargeTickWidth", typeof( int ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( 9, OnKeyValueTickSizePropertyChanged ) );

    public static readonly DependencyProperty LargeTickShadowColorProperty =
      DependencyProperty.Register( "LargeTickShadowColor", typeof( Color ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( Color.FromArgb( 255, 239, 239, 239 ),
          LargeTickShadowColorPropertyChanged ) );

    /// <summary>
    /// The default marker collection holds one marker, at 0.
    /// </summary>
    public static readonly DependencyProperty KeyValueMarkersProperty =
      DependencyProperty.Register( "KeyValueMarkers", typeof( DoubleCollection ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( new DoubleCollection() { 0 }, OnKeyValueMarkersProperty ) );

    public static readonly DependencyProperty TextBoxSpinnerWidthProperty =
      DependencyProperty.Register( "TextBoxSpinnerWidth", typeof( int ),
        typeof( DoubleGainSlider ), new UIPropertyMetadata( 59 ) );

    public static readonly DependencyProperty HideSmallTicksProperty =
      DependencyProperty.Register( "HideSmallTicks", typeof( bool ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( false, OnHideSmallTicksPropertyChanged ) );

    public static readonly DependencyProperty HideMediumTicksProperty =
      DependencyProperty.Register( "HideMediumTicks", typeof( bool ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( false, OnHideMediumTicksPropertyChanged ) );

    public static readonly DependencyProperty IsReadOnlyProperty =
      DependencyProperty.Register( "IsReadOnly", typeof( bool ),
      typeof( DoubleGainSlider ),
      new UIPropertyMetadata( false ) );

    /// <summary>
    /// These properties are registered on DoubleGainSlider itself, apart from the ones Slider
    /// registers under the same names, and the internal wrappers below hide the inherited ones
    /// inside this assembly. Orientation here defaults to vertical, and a value set through a
    /// Slider reference does not reach it.
    /// </summary>
    internal static readonly DependencyProperty IsSelectionRangeEnabledProperty =
      DependencyProperty.Register( "IsSelectionRangeEnabled", typeof( bool ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( false ) );

    internal static readonly DependencyProperty OrientationProperty =
      DependencyProperty.Register( "Orientation", typeof( System.Windows.Controls.Orientation ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( System.Windows.Controls.Orientation.Vertical ) );

    /// <summary>
    /// The default is DeclineNewValue.
    /// </summary>
    public static readonly DependencyProperty OutOfRangeBehaviorProperty =
      DependencyProperty.Register( "OutOfRangeBehavior", typeof( Primitives.OutOfRangeBehavior ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( Primitives.OutOfRangeBehavior.DeclineNewValue ) );

    public static readonly DependencyProperty DisabledDisplayValueTypeProperty =
      DependencyProperty.Register( "DisabledDisplayValueType", typeof( DisabledDisplayValueType ),
        typeof( DoubleGainSlider ),
        new UIPropertyMetadata( DisabledDisplayValueType.NotApplicable ) );

    #endregion Dependency Properties

    #region Routed Events

    /// <summary>
    /// Both events bubble, so an ancestor of the control can handle a spinner or thumb press
    /// without a reference to the parts inside the template.
    /// </summary>
    public static readonly RoutedEvent SpinnerSelectedEvent =
    EventManager.RegisterRoutedEvent( "SpinnerSelected", RoutingStrategy.Bubble,
      typeof( RoutedEventHandler ), typeof( DoubleGainSlider ) );

    public static readonly RoutedEvent ThumbSelectedEvent =
    EventManager.RegisterRoutedEvent( "ThumbSelected", RoutingStrategy.Bubble,
      typeof( RoutedEventHandler ), typeof( DoubleGainSlider ) );

    #endregion Routed Events

    static DoubleGainSlider()
    {
      // Points the default style key at this type, so the theme style for DoubleGainSlider, with
      // its PART_TrackSlider and PART_UpDown template, is applied in place of Slider's.
      DefaultStyleKeyProperty.OverrideMetadata(
        typeof( DoubleGainSlider ),
        new FrameworkPropertyMetadata( typeof( DoubleGainSlider ) ) );
    }

    protected TrackSlider Slider
    {
      get { return _Slider; }
      set
      {
        // Handlers are removed from the old track before the new one is stored, so applying the
        // template again leaves no handlers on a part that is thrown away and never attaches the
        // same handler twice.
        if( _Slider != null )
        {
          _Slider.ThumbInitialized -= Slider_ThumbInitialized;
          _Slider.PreviewKeyDown -= Slider_PreviewKeyDown;
          _Slider.PreviewMouseWheel -= Slider_PreviewMouseWheel;
          _Slider.GotFocus -= Slider_GotFocus;
          _Slider.LostFocus -= Slider_LostFocus;
        }
        _Slider = value;
        if( _Slider != null )
        {
          _Slider.ThumbInitialized += Slider_ThumbInitialized;
          _Slider.PreviewKeyDown += Slider_PreviewKeyDown;
          _Slider.PreviewMouseWheel += Slider_PreviewMouseWheel;
          _Slider.GotFocus += Slider_GotFocus;
          _Slider.LostFocus += Slider_LostFocus;
        }
      }
    }

    protected DoubleUpDown DblUpDown
    {
      get { return _DblUpDown; }
      set
      {
        // Follows the same pattern as the Slider setter: it detaches from the old spinner first
        // and attaches only when the new value is not null.
        if( _DblUpDown != null )
        {
          _DblUpDown.SpinnerSelected -= DblUpDown_SpinnerSelected;
          _DblUpDown.TextBoxLoaded -= DblUpDown_TextBoxLoaded;
          _DblUpDown.PreviewKeyDown -= DblUpDown_PreviewKeyDown;
        }
        _DblUpDown = value;
        if( _DblUpDown != null )
        {
          _DblUpDown.SpinnerSelected += DblUpDown_SpinnerSelected;
          _DblUpDown.TextBoxLoaded += DblUpDown_TextBoxLoaded;
          _DblUpDown.PreviewKeyDown += DblUpDown_PreviewKeyDown;
        }
      }
    }

    #region Properties

    /// <summary>
    /// The text content of the DoubleUpDown spinner
    /// </summary>
    public string ValueString
    {
      get { return ( string )GetValue( ValueStringProperty ); }
      set { SetValue( ValueStringProperty, value ); }
    }

    public bool AcceptOnlyASCIICharacters
    {
      get { return ( bool )GetValue( AcceptOnlyASCIICharactersProperty ); }
      set { SetValue( AcceptOnlyASCIICharactersProperty, value ); }
    }

    public string FormatString
    {
      get { return ( string )GetValue( FormatStringProperty ); }
      set { SetValue( FormatStringProperty, value ); }
    }

    public LabelDisplayType LabelDisplayType
    {
      get { return ( LabelDisplayType )GetValue( LabelDisplayTypeProperty ); }
      set { SetValue( LabelDisplayTypeProperty, value ); }
    }

    public LablePlacement LablePlacement
    {
      get { return ( LablePlacement )GetValue( LablePlacementProperty ); }
      set { SetValue( LablePlacementProperty, value ); }
    }

    public string LableSuffix
    {
      get { return ( string )GetValue( LableSuffixProperty ); }
      set { SetValue( LableSuffixProperty, value ); }
    }

    public string CustomMinLabel
    {
      get { return ( string )GetValue( CustomMinLabelProperty ); }
      set { SetValue( CustomMinLabelProperty, value ); }
    }

    public string CustomMaxLabel
    {
      get { return ( string )GetValue( CustomMaxLabelProperty ); }
      set { SetValue( CustomMaxLabelProperty, value ); }
    }

    public bool UseCustomMinMaxLabels
    {
      get { return ( bool )GetValue( UseCustomMinMaxLabelsProperty ); }
      set { SetValue( UseCustomMinMaxLabelsProperty, value ); }
    }

    private static void OnUseCustomMinMaxLabelsPropertyChanged( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public string TextBoxSpinnerSuffix
    {
      get { return ( string )GetValue( TextBoxSpinnerSuffixProperty ); }
      set { SetValue( TextBoxSpinnerSuffixProperty, value ); }
    }

    private static void OnTextBoxSpinnerSuffixProperty( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public Brush MinMaxForeground
    {
      get { return ( Brush )GetValue( MinMaxForegroundProperty ); }
      set { SetValue( MinMaxForegroundProperty, value ); }
    }

    private static void OnMinMaxForegroundPropertyChanged( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public Brush TickValueForeground
    {
      get { return ( Brush )GetValue( TickValueForegroundProperty ); }
      set { SetValue( TickValueForegroundProperty, value ); }
    }

    private static void OnTickValueForegroundPropertyChanged( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public Color SmallTickColor
    {
      get { return ( Color )GetValue( SmallTickColorProperty ); }
      set { SetValue( SmallTickColorProperty, value ); }
    }

    public Color LargeTickColor
    {
      get { return ( Color )GetValue( LargeTickColorProperty ); }
      set { SetValue( LargeTickColorProperty, value ); }
    }

    public int LargeTickWidth
    {
      get { return ( int )GetValue( LargeTickWidthProperty ); }
      set { SetValue( LargeTickWidthProperty, value ); }
    }

    private static void OnKeyValueTickSizePropertyChanged( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public Color LargeTickShadowColor
    {
      get { return ( Color )GetValue( LargeTickShadowColorProperty ); }
      set { SetValue( LargeTickShadowColorProperty, value ); }
    }

    private static void LargeTickShadowColorPropertyChanged( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public DoubleCollection KeyValueMarkers
    {
      get { return ( DoubleCollection )GetValue( KeyValueMarkersProperty ); }
      set { SetValue( KeyValueMarkersProperty, value ); }
    }

    private static void OnKeyValueMarkersProperty( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public int TextBoxSpinnerWidth
    {
      get { return ( int )GetValue( TextBoxSpinnerWidthProperty ); }
      set { SetValue( TextBoxSpinnerWidthProperty, value ); }
    }

    public bool HideSmallTicks
    {
      get { return ( bool )GetValue( HideSmallTicksProperty ); }
      set { SetValue( HideSmallTicksProperty, value ); }
    }

    private static void OnHideSmallTicksPropertyChanged( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public bool HideMediumTicks
    {
      get { return ( bool )GetValue( HideMediumTicksProperty ); }
      set { SetValue( HideMediumTicksProperty, value ); }
    }

    private static void OnHideMediumTicksPropertyChanged( DependencyObject d,
      DependencyPropertyChangedEventArgs args )
    {
      ( d as DoubleGainSlider ).RefreshLayout();
    }

    public bool IsReadOnly
    {
      get { return ( bool )GetValue( IsReadOnlyProperty ); }
      set { SetValue( IsReadOnlyProperty, value ); }
    }

    public Primitives.OutOfRangeBehavior OutOfRangeBehavior
    {
      get { return ( Primitives.OutOfRangeBehavior )GetValue( OutOfRangeBehaviorProperty ); }
      set { SetValue( OutOfRangeBehaviorProperty, value ); }
    }


    public DisabledDisplayValueType DisabledDisplayValueType
    {
      get { return ( DisabledDisplayValueType )GetValue( DisabledDisplayValueTypeProperty ); }
      set { SetValue( DisabledDisplayValueTypeProperty, value ); }
    }

    #endregion Properties

    #region Internal Properties

    internal bool IsSelectionRangeEnabled
    {
      get { return ( bool )GetValue( IsSelectionRangeEnabledProperty ); }
      set { SetValue( IsSelectionRangeEnabledProperty, value ); }
    }

    internal Orientation Orientation
    {
      get { return ( Orientation )GetValue( OrientationProperty ); }
      set { SetValue( OrientationProperty, value ); }
    }

    #endregion Internal Properties

    #region Methods

    /// <summary>
    /// When called, forces the DoubleGainSlider to update the size of all children elements.
    /// </summary>
    private void RefreshLayout()
    {
      // UpdateLayout first runs any pending layout at once; the three invalidations then mark
      // measure, arrange and render as dirty, so the next layout pass lays out and draws the
      // children again with the new property values.
      UpdateLayout();
      InvalidateArrange();
      InvalidateMeasure();
      InvalidateVisual();
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // The as casts give null when a part is missing or has another type, and the setters then
      // only detach handlers and attach none.
      Slider = GetTemplateChild( "PART_TrackSlider" ) as TrackSlider;
      DblUpDown = GetTemplateChild( "PART_UpDown" ) as DoubleUpDown;
    }

    private void DblUpDown_PreviewKeyDown( object sender, KeyEventArgs e )
    {
      // When the control is read-only this returns before the Tab and character handling, so the
      // key goes on to the spinner unchanged.
      _IsNonEnglishChar = false;
      if( IsReadOnly ) { return; }

      // Shift+Tab from the spinner goes back to the track and Tab moves on past the control, so
      // the track comes first and the spinner second. The key is marked handled so the default Tab
      // navigation does not move focus a second time.
      if( e.Key == Key.Tab )
      {
        if( ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift )
        {
          Slider.Focus();
        }
        else
        {
          MoveFocus( new TraversalRequest( FocusNavigationDirection.Next ) );
        }
        e.Handled = true;
      }
      else
      {
        e.Handled = false;
      }

      // Runs after the Tab branch and can override its result: when AcceptOnlyASCIICharacters is
      // true, any key whose character from KeyboardInput.GetCharFromKey is above 127, which is
      // outside 7-bit ASCII, is marked handled so it never reaches the spinner's text.
      if( AcceptOnlyASCIICharacters && KeyboardInput.GetCharFromKey( e.Key ) > 127 )
      {
        e.Handled = true;
      }
    }

    private void ProtectedTextBox_TextChanged( object sender, TextChangedEventArgs e )
    {
      // Copies the text on every change, including partial input that is not yet a valid number,
      // so ValueString can differ from Value while the user is typing.
      ValueString = DblUpDown.ProtectedTextBox.Text;
    }

    private void DblUpDown_TextBoxLoaded( object sender, EventArgs e )
    {
      // Removing the handler before adding it keeps exactly one subscription when TextBoxLoaded
      // fires more than once for the same text box.
      DblUpDown.ProtectedTextBox.TextChanged -= ProtectedTextBox_TextChanged;
      DblUpDown.ProtectedTextBox.TextChanged += ProtectedTextBox_TextChanged;
    }

    private void DblUpDown_SpinnerSelected( object sender, RoutedEventArgs e )
    {
      // Raises a new SpinnerSelected event with this control as source, in place of passing on the
      // spinner's own args.
      OnSpinnerSelected( new RoutedEventArgs( SpinnerSelectedEvent ) );
    }

    private void Slider_LostFocus( object sender, RoutedEventArgs e )
    {
      // Passes the track's focus changes to this control's overrides, so the thumb image follows
      // focus on the track.
      OnLostFocus( e );
    }

    private void Slider_GotFocus( object sender, RoutedEventArgs e )
    {
      OnGotFocus( e );
    }

    /// <summary>
    /// Handles the wheel at the preview stage on the track. Marking the args handled stops the
    /// track and the bubbling MouseWheel that shares these args from stepping again, so each notch
    /// moves once. When read-only, OnMouseWheel does nothing, but the wheel is still swallowed
    /// here.
    /// </summary>
    private void Slider_PreviewMouseWheel( object sender, MouseWheelEventArgs e )
    {
      this.OnMouseWheel( e );
      e.Handled = true;
    }

    private void Slider_PreviewKeyDown( object sender, KeyEventArgs e )
    {
      if( IsReadOnly ) { return; }

      // Shift+Tab leaves the control backwards and Tab goes to the spinner, mirroring
      // DblUpDown_PreviewKeyDown. Other keys stay unhandled so OnPreviewKeyDown can still turn
      // them into steps.
      if( e.Key == Key.Tab )
      {
        if( ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift )
        {
          MoveFocus( new TraversalRequest( FocusNavigationDirection.Previous ) );
        }
        else
        {
          DblUpDown.Focus();
        }
        e.Handled = true;
        return;
      }
      e.Handled = false;
    }

    private void Slider_ThumbInitialized( object sender, EventArgs e )
    {
      // The subscription is made inside the handler because FaderThumb can only be read after the
      // track has built its thumb. Using the preview event means ThumbSelected is raised before
      // the thumb starts its drag.
      if( Slider.FaderThumb != null )
      {
        Slider.FaderThumb.PreviewMouseLeftButtonDown +=
          ( ss, ee ) =>
            OnThumbSelected( new RoutedEventArgs( ThumbSelectedEvent ) );
      }
    }

    /// <summary>
    /// Any left press inside the control, including on the spinner, switches the thumb to its
    /// focused image, and the matching button-up switches it back. This only happens when the track
    /// uses thumb images.
    /// </summary>
    protected override void OnPreviewMouseLeftButtonDown( MouseButtonEventArgs e )
    {
      base.OnPreviewMouseLeftButtonDown( e );
      if( Slider == null ) { return; }

      if( !Slider.NoThumbImageUsed )
      {
        Slider.FaderThumb.ThumbImage.Source =
          ( ImageSource )ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
      }
    }

    protected override void OnPreviewMouseLeftButtonUp( MouseButtonEventArgs e )
    {
      base.OnPreviewMouseLeftButtonUp( e );
      if( Slider == null ) { return; }

      if( !Slider.NoThumbImageUsed )
      {
        Slider.FaderThumb.ThumbImage.Source =
          ( ImageSource )ImagePaths.Instance.DefaultImages[ImagePaths.Default.MainThumb];
      }
    }

    /// <summary>
    /// OnGotFocus and OnLostFocus swap the thumb between its focused and default images. They run
    /// both for focus on the control and for focus on the track, through Slider_GotFocus and
    /// Slider_LostFocus.
    /// </summary>
    protected override void OnGotFocus( RoutedEventArgs e )
    {
      base.OnGotFocus( e );
      if( Slider == null ) { return; }

      if( !Slider.NoThumbImageUsed )
      {
        Slider.FaderThumb.ThumbImage.Source =
          ( ImageSource )ImagePaths.Instance.FocusedImages[ImagePaths.Focused.MainThumb];
      }
    }

    protected override void OnLostFocus( RoutedEventArgs e )
    {
      base.OnLostFocus( e );
      if( Slider == null ) { return; }

      if( !Slider.NoThumbImageUsed )
      {
        Slider.FaderThumb.ThumbImage.Source =
          ( ImageSource )ImagePaths.Instance.DefaultImages[ImagePaths.Default.MainThumb];
      }
    }

    protected override void OnPreviewKeyDown( KeyEventArgs e )
    {
      // Keys are ignored when read-only and when they come from a WatermarkTextBox, so typing in
      // the spinner text does not move the fader. Only keys whose original source is exactly a
      // TrackSlider, or whose source is this control, are turned into steps. The check compares
      // exact types, so a subclass of TrackSlider does not match.
      if( e.OriginalSource == null ) { return; }
      if( IsReadOnly ) { return; }
      if( e.OriginalSource.GetType() == typeof( WatermarkTextBox ) ) { return; }
      if( e.OriginalSource.GetType() == typeof( TrackSlider ) || e.Source.GetType() == typeof( DoubleGainSlider ) )
      {
        OnPreviewKeyDown_Slider( e );
      }
    }

    protected override void OnMouseWheel( MouseWheelEventArgs e )
    {
      if( IsReadOnly ) { return; }

      // An event that is already handled is left alone. Scrolling down (negative Delta) decreases
      // and scrolling up increases. Shift gives a 0.1 dB step through SmallChange; otherwise the
      // step is the current LargeChange. A Delta of 0 changes nothing but is still marked handled.
      if( !e.Handled )
      {
        if( e.Delta < 0 )
        {
          if( ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift )
          {
            // A temporary 0.1 step followed by a reset to 1: from -3.0, Shift+wheel-down gives
            // -3.1, and SmallChange is 1 afterwards whatever it was before. The base Slider clamps
            // the result to Minimum and Maximum.
            SmallChange = Point_ZeroOne_dB;
            base.OnDecreaseSmall();
            SmallChange = One_dB;
          }
          else { base.OnDecreaseLarge(); }
        }
        else if( 0 < e.Delta )
        {
          if( ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift )
          {
            SmallChange = Point_ZeroOne_dB;
            OnIncreaseSmall();
            SmallChange = One_dB;
          }
          else { OnIncreaseLarge(); }
        }
        e.Handled = true;
      }
    }

    /// <summary>
    /// Fine keys (+, -, Shift+arrows) step by 0.1 and coarse keys (PageUp/PageDown) by 5. Plain
    /// arrows step by the current LargeChange, which every PageUp or PageDown leaves at 1. Up and
    /// Right increase while Down and Left decrease, whatever IsDirectionReversed is set to. Each
    /// handled key is marked so the base Slider does not step again.
    /// </summary>
    protected virtual void OnPreviewKeyDown_Slider( KeyEventArgs e )
    {
      if( IsReadOnly ) { return; }

      switch( e.Key )
      {
        case Key.PageUp:
          // With LargeChange set to 5 for this one call, PageUp moves -6.0 to -1.0, clamped at
          // Maximum. LargeChange is then set to 1, not to its earlier value.
          LargeChange = Five_dB;
          OnIncreaseLarge();
          LargeChange = One_dB;
          e.Handled = true;
          break;

        case Key.PageDown:
          LargeChange = Five_dB;
          OnDecreaseLarge();
          LargeChange = One_dB;
          e.Handled = true;
          break;

        case Key.Add:
        case Key.OemPlus:
          SmallChange = Point_ZeroOne_dB;
          OnIncreaseSmall();
          SmallChange = One_dB;
          e.Handled = true;
          break;

        case Key.Up:
        case Key.Right:
          if( ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift )
          {
            SmallChange = Point_ZeroOne_dB;
            OnIncreaseSmall();
            SmallChange = One_dB;
          }
          else { OnIncreaseLarge(); }
          e.Handled = true;
          break;

        case Key.Subtract:
        case Key.OemMinus:
          SmallChange = Point_ZeroOne_dB;
          OnDecreaseSmall();
          SmallChange = One_dB;
          e.Handled = true;
          break;

        case Key.Left:
        case Key.Down:
          if( ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift )
          {
            SmallChange = Point_ZeroOne_dB;
            OnDecreaseSmall();
            SmallChange = One_dB;
          }
          else { OnDecreaseLarge(); }
          e.Handled = true;
          break;

        // Home and End are left unhandled and change nothing here.
        case Key.End:
        case Key.Home:
          break;

        default:
          break;
      }
    }

    #endregion Methods

    #region Event Handling

    #region SpinnerSelected

    public event RoutedEventHandler SpinnerSelected
    {
      add { AddHandler( SpinnerSelectedEvent, value ); }
      remove { RemoveHandler( SpinnerSelectedEvent, value ); }
    }

    /// <summary>
    /// OnSpinnerSelected and OnThumbSelected are virtual so a subclass can react before, or instead
    /// of, raising the event.
    /// </summary>
    protected virtual void OnSpinnerSelected( RoutedEventArgs e )
    {
      RaiseEvent( e );
    }

    #endregion SpinnerSelected

    #region ThumbSelected

    public event RoutedEventHandler ThumbSelected
    {
      add { AddHandler( ThumbSelectedEvent, value ); }
      remove { RemoveHandler( ThumbSelectedEvent, value ); }
    }

    protected virtual void OnThumbSelected( RoutedEventArgs e )
    {
      RaiseEvent( e );
    }

    #endregion ThumbSelected

    #endregion Event Handling

    #region Implementation of IGainSlider

    /// <summary>
    /// The IGainSlider members only forward to the properties inherited from Slider, so a value set
    /// through the interface and one set on the control are always the same.
    /// </summary>
    System.Windows.Controls.Primitives.AutoToolTipPlacement IGainSlider.AutoToolTipPlacement
    {
      get
      {
        return AutoToolTipPlacement;
      }
      set
      {
        AutoToolTipPlacement = value;
      }
    }

    int IGainSlider.AutoToolTipPrecision
    {
      get
      {
        return AutoToolTipPrecision;
      }
      set
      {
        AutoToolTipPrecision = value;
      }
    }

    bool IGainSlider.IsDirectionReversed
    {
      get
      {
        return IsDirectionReversed;
      }
      set
      {
        IsDirectionReversed = value;
      }
    }

    bool IGainSlider.IsMoveToPointEnabled
    {
      get
      {
        return IsMoveToPointEnabled;
      }
      set
      {
        IsMoveToPointEnabled = value;
      }
    }

    bool IGainSlider.IsSnapToTickEnabled
    {
      get
      {
        return IsSnapToTickEnabled;
      }
      set
      {
        IsSnapToTickEnabled = value;
      }
    }

    double IGainSlider.TickFrequency
    {
      get
      {
        return TickFrequency;
      }
      set
      {
        TickFrequency = value;
      }
    }

    System.Windows.Controls.Primitives.TickPlacement IGainSlider.TickPlacement
    {
      get
      {
        return TickPlacement;
      }
      set
      {
        TickPlacement = value;
      }
    }

    #endregion Implementation of IGainSlider
  }
}
