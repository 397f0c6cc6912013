/*
 * Makes this grabber type its own default style key, so WPF theme lookup finds a style for it.
 */
using System.Windows;
using System.Windows.Controls;


namespace Lanterex.Windows.Controls.Graphs
{
    internal class DSPVerticalGrabber : DSPGrabberBase
    {
        /// <summary>
        /// Runs once, before the first instance is created, so every instance gets the override.
        /// </summary>
        static DSPVerticalGrabber()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPVerticalGrabber), new FrameworkPropertyMetadata(typeof(DSPVerticalGrabber)));
        }
    }
}
