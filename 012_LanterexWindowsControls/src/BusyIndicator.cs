/*
 * Shows its content and, while IsBusy, lays BusyContent (a message, by default) over it and
 * blocks input to the content.
 */
namespace Lanterex.Windows.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class BusyIndicator : ContentControl
    {
        /// <summary>
        /// False by default, so the content stays usable until a caller sets IsBusy.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Null by default; whatever is set here is shown over the content while busy.
        /// </summary>
        public static readonly DependencyProperty BusyContentProperty =
            DependencyProperty.Register("BusyContent", typeof(object), typeof(BusyIndicator), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Points the default style key at this type, so the control takes its look, including the
        /// busy overlay, from the theme style for BusyIndicator rather than from ContentControl's.
        /// </summary>
        static BusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyIndicator), new FrameworkPropertyMetadata(typeof(BusyIndicator)));
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public object BusyContent
        {
            get { return GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }
    }
}
