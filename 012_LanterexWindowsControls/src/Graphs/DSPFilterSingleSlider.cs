namespace Lanterex.Windows.Controls.Graphs
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// DSP variation of the slider
    /// </summary>
    internal class DSPFilterSingleSlider : Slider
    {
        #region Dependency Properties
        public static readonly DependencyProperty ThumbStyleProperty =
            DependencyProperty.Register("ThumbStyle", typeof(Style), typeof(DSPFilterSingleSlider), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        
        #endregion

        /// <summary>
        /// Initializes static members of the <see cref="DSPFilterSingleSlider"/> class.
        /// </summary>
        static DSPFilterSingleSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DSPFilterSingleSlider), new FrameworkPropertyMetadata(typeof(DSPFilterSingleSlider)));
        }

        /// <summary>
        /// Gets or sets the style of the thumb
        /// </summary>
        public Style ThumbStyle
        {
            get { return (Style)GetValue(ThumbStyleProperty); }
            set { SetValue(ThumbStyleProperty, value); }
        }
    }
}
