/*
 * A button that takes its look from its own default style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
  public class AudioSettingsControl : Button
  {
    static AudioSettingsControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(AudioSettingsControl), new FrameworkPropertyMetadata(typeof(AudioSettingsControl)));
    }
  }
}
