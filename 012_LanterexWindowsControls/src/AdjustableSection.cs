/*
 * Extends the standard expander with two switches that ask for the scrollbar and the header to sit
 * on the opposite side from usual. The control's own default style is used, and both switches
 * start out false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
  public class AdjustableSection : Expander
  {
    static AdjustableSection()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(AdjustableSection), new FrameworkPropertyMetadata(typeof(AdjustableSection)));
    }

    /// <summary>
    /// Starts as false, so the scrollbar stays on its usual side until this is set.
    /// </summary>
    public static readonly DependencyProperty SwitchScrollbarSideProperty = DependencyProperty.Register(
      "SwitchScrollbarSide", typeof(bool), typeof(AdjustableSection), new PropertyMetadata(false));

    public bool SwitchScrollbarSide
    {
      get => (bool)GetValue(SwitchScrollbarSideProperty);
      set => SetValue(SwitchScrollbarSideProperty, value);
    }

    /// <summary>
    /// Starts as false, so the header keeps its usual side unless this is set to true.
    /// </summary>
    public static readonly DependencyProperty SwitchHeaderSideProperty = DependencyProperty.Register(
      "SwitchHeaderSide", typeof(bool), typeof(AdjustableSection), new PropertyMetadata(false));

    public bool SwitchHeaderSide
    {
      get => (bool)GetValue(SwitchHeaderSideProperty);
      set => SetValue(SwitchHeaderSideProperty, value);
    }
  }
}
