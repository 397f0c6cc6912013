/*
 * Two WPF controls whose looks come from default styles keyed to their own types, which the static
 * constructors select. TieBox, a button, holds Video, Audio, USB and other flags plus input and
 * output indexes. Whenever Video, Audio, ReturnAudio, USB, HID, InputIndex or OutputIndex changes,
 * one shared callback derives TieType from the flags and rebuilds the button's ToolTip. AudioTie,
 * a plain control, derives three brushes from Audio, ReturnAudio and AudioColor whenever any of
 * those three changes. It also keeps AudioWidth and AudioHeight proportional to its rendered size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lanterex.Windows.Controls
{
  /// <summary>
  /// The color, background and visibility properties are only stored here; no code in this class
  /// reads or changes them, so they take effect only where something binds to them.
  /// </summary>
  public class TieBox : Button
  {
    /// <summary>
    /// Video, Audio, ReturnAudio, USB, HID, InputIndex and OutputIndex all share
    /// OnTiePropertyChanged, so setting any of them recomputes TieType and the tooltip.
    /// </summary>
    public static readonly DependencyProperty VideoProperty
      = DependencyProperty.Register(
          "Video",
          typeof(bool),
          typeof(TieBox),
          new UIPropertyMetadata((bool)false, OnTiePropertyChanged)
    );

    public static readonly DependencyProperty AudioProperty
      = DependencyProperty.Register(
          "Audio",
          typeof(bool),
          typeof(TieBox),
          new UIPropertyMetadata((bool)false, OnTiePropertyChanged)
    );

    /// <summary>
    /// ReturnAudio triggers the shared callback but is never counted or listed, so changing it
    /// alone leaves TieType and the tooltip as they were.
    /// </summary>
    public static readonly DependencyProperty ReturnAudioProperty
      = DependencyProperty.Register(
          "ReturnAudio",
          typeof(bool),
          typeof(TieBox),
          new UIPropertyMetadata((bool)false, OnTiePropertyChanged)
    );

    public static readonly DependencyProperty USBProperty
      = DependencyProperty.Register(
          "USB",
          typeof(bool),
          typeof(TieBox),
          new UIPropertyMetadata((bool)false, OnTiePropertyChanged)
    );

    /// <summary>
    /// HID, like ReturnAudio, re-runs the callback without affecting its result.
    /// </summary>
    public static readonly DependencyProperty HIDProperty
      = DependencyProperty.Register(
          "HID",
          typeof(bool),
          typeof(TieBox),
          new UIPropertyMetadata((bool)false, OnTiePropertyChanged)
    );

    /// <summary>
    /// TieType has no callback of its own; it is written only through the private setter, from
    /// OnTiePropertyChanged.
    /// </summary>
    public static readonly DependencyProperty TieTypeProperty
      = DependencyProperty.Register(
          "TieType",
          typeof(TieTypeEnum),
          typeof(TieBox),
          new UIPropertyMetadata(TieTypeEnum.None)
    );

    /// <summary>
    /// With no metadata the default is null, and nothing in this class assigns it; the text
    /// actually shown goes to the inherited ToolTip property.
    /// </summary>
    public static readonly DependencyProperty TooltipTextProperty
      = DependencyProperty.Register(
          "TooltipText",
          typeof(string),
          typeof(TieBox)
    );

    /// <summary>
    /// The index defaults to 0, and changing it rebuilds the tooltip even though TieType cannot
    /// change.
    /// </summary>
    public static readonly DependencyProperty InputIndexProperty
      = DependencyProperty.Register(
          "InputIndex",
          typeof(int),
          typeof(TieBox),
          new UIPropertyMetadata(0, OnTiePropertyChanged)
    );

    public static readonly DependencyProperty OutputIndexProperty
      = DependencyProperty.Register(
          "OutputIndex",
          typeof(int),
          typeof(TieBox),
          new UIPropertyMetadata(0, OnTiePropertyChanged)
    );

    public static readonly DependencyProperty HasFourSquaresProperty
      = DependencyProperty.Register(
          "HasFourSquares",
          typeof(bool),
          typeof(TieBox)
    );

    public static readonly DependencyProperty VideoColorProperty
      = DependencyProperty.Register(
          "VideoColor",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.Green)
    );

    public static readonly DependencyProperty AudioColorProperty
      = DependencyProperty.Register(
          "AudioColor",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.Red)
    );

    public static readonly DependencyProperty USBColorProperty
      = DependencyProperty.Register(
          "USBColor",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.Blue)
    );

    public static readonly DependencyProperty HIDColorProperty
      = DependencyProperty.Register(
          "HIDColor",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.Purple)
    );

    public static readonly DependencyProperty OneBackgroundProperty
      = DependencyProperty.Register(
          "OneBackground",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.White)
    );

    /// <summary>
    /// The property is typed as Enum, so it accepts any enum value, not only Visibility; it starts
    /// as Visibility.Collapsed.
    /// </summary>
    public static readonly DependencyProperty AudioForOneVisibilityProperty
       = DependencyProperty.Register(
            "AudioForOneVisibility",
            typeof(Enum),
            typeof(TieBox),
            new UIPropertyMetadata(Visibility.Collapsed)
    );

    public static readonly DependencyProperty VideoBackgroundProperty
      = DependencyProperty.Register(
          "VideoBackground",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.White)
    );

    public static readonly DependencyProperty AudioBackgroundProperty
      = DependencyProperty.Register(
          "AudioBackground",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.White)
    );

    public static readonly DependencyProperty USBBackgroundProperty
      = DependencyProperty.Register(
          "USBBackground",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.White)
    );

    public static readonly DependencyProperty HIDBackgroundProperty
      = DependencyProperty.Register(
          "HIDBackground",
          typeof(Brush),
          typeof(TieBox),
          new UIPropertyMetadata(Brushes.White)
    );

    /// <summary>
    /// Overriding DefaultStyleKey makes WPF apply the implicit style registered for TieBox instead
    /// of the one for Button.
    /// </summary>
    static TieBox()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(TieBox),
          new FrameworkPropertyMetadata(typeof(TieBox)));
    }

    /// <summary>
    /// The callback works on the current values of all the flags, not just on the one that changed,
    /// so the result never depends on the order in which flags are set.
    /// </summary>
    private static void OnTiePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      // When the changed property isn't identified, the method returns before recalculating
      // TieType or the tooltip.
      if (args.Property == null)
      {
        return;
      }

      // The callback is registered only on TieBox properties, so d is expected to be a TieBox
      // here.
      TieBox v = d as TieBox;

      // Only Video, Audio and USB are counted. For example, Video and USB true gives num 2 and
      // Follow; Audio alone gives 1 and falls through to the Audio branch.
      int num = 0;
      num += v.Video ? 1 : 0;
      num += v.Audio ? 1 : 0;
      num += v.USB ? 1 : 0;
      // When num is exactly 1, exactly one of Video, Audio and USB is true, so one of the three
      // single-flag branches below always assigns TieType.
      if (num >= 2)
      {
        v.TieType = TieTypeEnum.Follow;
      }
      else if (num == 0)
      {
        v.TieType = TieTypeEnum.None;
      }
      else if (v.Video)
      {
        v.TieType = TieTypeEnum.Video;
      }
      else if (v.Audio)
      {
        v.TieType = TieTypeEnum.Audio;
      }
      else if (v.USB)
      {
        v.TieType = TieTypeEnum.USB;
      }

      // The tooltip is rebuilt on every change, including index changes, so it always shows the
      // current indexes.
      UpdateTooltipText(v);
    }

    /// <summary>
    /// Builds the text in one pass. For example, InputIndex 3, OutputIndex 5, Video and USB true
    /// gives "3,5\nVideo\nUSB". ToolTip was just set to a string, so the null-conditional calls see
    /// a value.
    /// </summary>
    private static void UpdateTooltipText(TieBox source)
    {
      source.ToolTip = source.InputIndex.ToString() + "," + source.OutputIndex.ToString();
      if (source.Video) source.ToolTip = source.ToolTip?.ToString() + "\nVideo";
      if (source.Audio) source.ToolTip = source.ToolTip?.ToString() + "\nAudio";
      if (source.USB) source.ToolTip = source.ToolTip?.ToString() + "\nUSB";
    }

    public bool Video
    {
      get { return (bool)GetValue(VideoProperty); }
      set { SetValue(VideoProperty, value); }
    }

    public bool Audio
    {
      get { return (bool)GetValue(AudioProperty); }
      set { SetValue(AudioProperty, value); }
    }

    public bool ReturnAudio
    {
      get { return (bool)GetValue(ReturnAudioProperty); }
      set { SetValue(ReturnAudioProperty, value); }
    }

    public bool USB
    {
      get { return (bool)GetValue(USBProperty); }
      set { SetValue(USBProperty, value); }
    }

    public bool HID
    {
      get { return (bool)GetValue(HIDProperty); }
      set { SetValue(HIDProperty, value); }
    }

    /// <summary>
    /// Read-only from outside; the public flags are the only way to change it.
    /// </summary>
    public TieTypeEnum TieType
    {
      get { return (TieTypeEnum)GetValue(TieTypeProperty); }
      private set { SetValue(TieTypeProperty, value); }
    }

    public string TooltipText
    {
      get { return (string)GetValue(TooltipTextProperty); }
      private set { SetValue(TooltipTextProperty, value); }
    }

    public int InputIndex
    {
      get { return (int)GetValue(InputIndexProperty); }
      set { SetValue(InputIndexProperty, value); }
    }

    public int OutputIndex
    {
      get { return (int)GetValue(OutputIndexProperty); }
      set { SetValue(OutputIndexProperty, value); }
    }

    public bool HasFourSquares
    {
      get { return (bool)GetValue(HasFourSquaresProperty); }
      set { SetValue(HasFourSquaresProperty, value); }
    }

    public Brush VideoColor
    {
      get { return (Brush)GetValue(VideoColorProperty); }
      set { SetValue(VideoColorProperty, value); }
    }

    public Brush AudioColor
    {
      get { return (Brush)GetValue(AudioColorProperty); }
      set { SetValue(AudioColorProperty, value); }
    }

    public Brush USBColor
    {
      get { return (Brush)GetValue(USBColorProperty); }
      set { SetValue(USBColorProperty, value); }
    }

    public Brush HIDColor
    {
      get { return (Brush)GetValue(HIDColorProperty); }
      set { SetValue(HIDColorProperty, value); }
    }

    public Brush OneBackground
    {
      get { return (Brush)GetValue(OneBackgroundProperty); }
      set { SetValue(OneBackgroundProperty, value); }
    }

    public Enum AudioForOneVisibility
    {
      get { return (Enum)GetValue(AudioForOneVisibilityProperty); }
      set { SetValue(AudioForOneVisibilityProperty, value); }
    }

    public Brush VideoBackground
    {
      get { return (Brush)GetValue(VideoBackgroundProperty); }
      set { SetValue(VideoBackgroundProperty, value); }
    }

    public Brush AudioBackground
    {
      get { return (Brush)GetValue(AudioBackgroundProperty); }
      set { SetValue(AudioBackgroundProperty, value); }
    }

    public Brush USBBackground
    {
      get { return (Brush)GetValue(USBBackgroundProperty); }
      set { SetValue(USBBackgroundProperty, value); }
    }

    public Brush HIDBackground
    {
      get { return (Brush)GetValue(HIDBackgroundProperty); }
      set { SetValue(HIDBackgroundProperty, value); }
    }
  }

  /// <summary>
  /// AudioTie keeps no state of its own beyond its dependency properties; its brushes and sizes are
  /// recomputed from other properties as they change.
  /// </summary>
  public class AudioTie : Control
  {
    # region DEPENDENCY PROPERTIES DECLARATIONS
    /// <summary>
    /// AudioWidth and AudioHeight have no default metadata, so they are 0.0 until the control's
    /// ActualWidth or ActualHeight first changes.
    /// </summary>
    public static readonly DependencyProperty AudioWidthProperty
       = DependencyProperty.Register(
            "AudioWidth",
            typeof(double),
            typeof(AudioTie)
    );

    public static readonly DependencyProperty AudioHeightProperty
       = DependencyProperty.Register(
            "AudioHeight",
            typeof(double),
            typeof(AudioTie)
    );

    public static readonly DependencyProperty AudioProperty
       = DependencyProperty.Register(
            "Audio",
            typeof(bool),
            typeof(AudioTie),
            new UIPropertyMetadata((bool)false, OnAudioPropertyChanged)
    );

    public static readonly DependencyProperty ReturnAudioProperty
       = DependencyProperty.Register(
            "ReturnAudio",
            typeof(bool),
            typeof(AudioTie),
            new UIPropertyMetadata((bool)false, OnAudioPropertyChanged)
    );

    /// <summary>
    /// AudioColor also triggers the recalculation, so a new color reaches every brush that
    /// currently shows it.
    /// </summary>
    public static readonly DependencyProperty AudioColorProperty
       = DependencyProperty.Register(
            "AudioColor",
            typeof(Brush),
            typeof(AudioTie),
            new UIPropertyMetadata(Brushes.Red, OnAudioPropertyChanged)
    );

    /// <summary>
    /// The three derived brushes stay white until Audio, ReturnAudio or AudioColor first changes.
    /// </summary>
    public static readonly DependencyProperty AudioBackgroundProperty
       = DependencyProperty.Register(
            "AudioBackground",
            typeof(Brush),
            typeof(AudioTie),
            new UIPropertyMetadata(Brushes.White)
    );

    public static readonly DependencyProperty ReturnAudioBackgroundProperty
       = DependencyProperty.Register(
            "ReturnAudioBackground",
            typeof(Brush),
            typeof(AudioTie),
            new UIPropertyMetadata(Brushes.White)
    );

    public static readonly DependencyProperty ReturnAudioStrokeProperty
       = DependencyProperty.Register(
            "ReturnAudioStroke",
            typeof(Brush),
            typeof(AudioTie),
            new UIPropertyMetadata(Brushes.White)
    );
    # endregion

    /// <summary>
    /// Selects the implicit style keyed to AudioTie as this control's default style.
    /// </summary>
    static AudioTie()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(AudioTie), new FrameworkPropertyMetadata(typeof(AudioTie)));
    }

    public double AudioWidth
    {
      get { return (double)GetValue(AudioWidthProperty); }
      set { SetValue(AudioWidthProperty, value); }
    }

    public double AudioHeight
    {
      get { return (double)GetValue(AudioHeightProperty); }
      set { SetValue(AudioHeightProperty, value); }
    }

    /// <summary>
    /// Truth table: Audio on and ReturnAudio off gives AudioColor for both backgrounds and the
    /// stroke. Both on gives an AudioColor background, a white return background and a black
    /// stroke. Audio off and ReturnAudio on gives a white background, an AudioColor return
    /// background and a black stroke. Both off makes all three white.
    /// </summary>
    private static void OnAudioPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      AudioTie v = d as AudioTie;

      v.AudioBackground = v.Audio ? v.AudioColor : Brushes.White;
      // The condition is an exclusive or: exactly one of Audio and ReturnAudio must be true.
      v.ReturnAudioBackground = (v.ReturnAudio && !v.Audio) || (!v.ReturnAudio && v.Audio) ? v.AudioColor : Brushes.White;
      if (v.Audio && !v.ReturnAudio)
      {
        v.ReturnAudioStroke = v.AudioColor;
      }
      else if (!v.Audio && !v.ReturnAudio)
      {
        v.ReturnAudioStroke = Brushes.White;
      }
      else
      {
        v.ReturnAudioStroke = Brushes.Black;
      }
    }

    public bool Audio
    {
      get { return (bool)GetValue(AudioProperty); }
      set { SetValue(AudioProperty, value); }
    }

    public bool ReturnAudio
    {
      get { return (bool)GetValue(ReturnAudioProperty); }
      set { SetValue(ReturnAudioProperty, value); }
    }

    /// <summary>
    /// Calls the base first so normal change handling still happens, then matches the changed
    /// property by name. For example, ActualWidth 340 gives AudioWidth 100, and ActualHeight 78
    /// gives AudioHeight 20.
    /// </summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      // ActualWidth changes after layout, so AudioWidth follows every resize of the control.
      if (e.Property.Name == "ActualWidth")
      {
        AudioWidth = ActualWidth / 3.4;
      }

      if (e.Property.Name == "ActualHeight")
      {
        AudioHeight = ActualHeight / 3.9;
      }
    }

    public Brush AudioColor
    {
      get { return (Brush)GetValue(AudioColorProperty); }
      set { SetValue(AudioColorProperty, value); }
    }

    public Brush AudioBackground
    {
      get { return (Brush)GetValue(AudioBackgroundProperty); }
      set { SetValue(AudioBackgroundProperty, value); }
    }

    public Brush ReturnAudioBackground
    {
      get { return (Brush)GetValue(ReturnAudioBackgroundProperty); }
      set { SetValue(ReturnAudioBackgroundProperty, value); }
    }

    public Brush ReturnAudioStroke
    {
      get { return (Brush)GetValue(ReturnAudioStrokeProperty); }
      set { SetValue(ReturnAudioStrokeProperty, value); }
    }
  }
}
