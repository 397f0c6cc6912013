/*
 * Defines a content control that can carry an optional action bar element beside its content, with
 * a flag for whether that bar is shown. Both are dependency properties, so they can be bound or
 * set from a style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
  public class ActionBanner : ContentControl
  {
    /// <summary>
    /// Points the default style lookup at this type, so the theme style keyed to ActionBanner is
    /// used instead of the ContentControl style.
    /// </summary>
    static ActionBanner()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionBanner), new FrameworkPropertyMetadata(typeof(ActionBanner)));
    }

    public static DependencyProperty ActionBarProperty = DependencyProperty.Register("ActionBar", typeof(FrameworkElement), typeof(ActionBanner));
    public FrameworkElement ActionBar
    {
      get => (FrameworkElement)GetValue(ActionBarProperty);
      set => SetValue(ActionBarProperty, value);
    }

    /// <summary>
    /// No metadata is given, so the flag starts out false.
    /// </summary>
    public static DependencyProperty IsActionBarVisibleProperty = DependencyProperty.Register("IsActionBarVisible", typeof(bool), typeof(ActionBanner));
    public bool IsActionBarVisible
    {
      get => (bool)GetValue(IsActionBarVisibleProperty);
      set => SetValue(IsActionBarVisibleProperty, value);
    }
  }
}
