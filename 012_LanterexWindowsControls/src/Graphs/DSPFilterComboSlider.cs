/*
 * A Selector-based slider control that exposes a thumb style and a line visibility setting as
 * dependency properties, both binding two-way by default, and takes its default look from a style
 * keyed to its own type.
 */
namespace Lanterex.Windows.Controls.Graphs
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// DSP freqeuncy and gain selection slider (DO NOT REMOVE)
    /// </summary>
    internal class DSPFilterComboSlider : Selector
    {
        #region Dependency Properties
        /// <summary>
        /// Defaults to null; templates can bind the thumb's Style to this value.
        /// </summary>
        public static readonly DependencyProperty ThumbStyleProperty =
            DependencyProperty.Register("ThumbStyle", typeof(Style), typeof(DSPFilterComboSlider), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        
        /// <summary>
        /// Defaults to Visible, and every change is routed through OnLineVisibilityChanged.
        /// </summary>
        public static readonly DependencyProperty LineVisibilityProperty =
            DependencyProperty.Register("LineVisibility", typeof(Visibility), typeof(DSPFilterComboSlider), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLineVisibilityChanged));

        #endregion

        #region Constructor
        static DSPFilterComboSlider()
        {
            // Without this override, WPF would look up the Selector default style instead of one
            // keyed to DSPFilterComboSlider.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPFilterComboSlider), new FrameworkPropertyMetadata(typeof(DSPFilterComboSlider)));
        }
        #endregion

        public Style ThumbStyle
        {
            get { return (Style)GetValue(ThumbStyleProperty); }
            set { SetValue(ThumbStyleProperty, value); }
        }

        public Visibility LineVisibility
        {
            get { return (Visibility)GetValue(LineVisibilityProperty); }
            set { SetValue(LineVisibilityProperty, value); }
        }

        private static void OnLineVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
