/*
 * An internal progress bar with its own default style and one added LimeToYellowOffset dependency
 * property. A change to that property forces layout and queues new measure, arrange and render
 * passes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls.Meters
{
    internal class AudioProgressBarMeter : ProgressBar
    {
        #region Fields (1)

        /// <summary>
        /// Defaults to 0.825, like the gradient meter's property of the same name; values are
        /// stored unchecked.
        /// </summary>
        public static readonly DependencyProperty LimeToYellowOffsetProperty = DependencyProperty.Register("LimeToYellowOffset", typeof(double), typeof(AudioProgressBarMeter), new UIPropertyMetadata((double)0.825, OnLimeToYellowOffsetPropertyChanged));

        #endregion Fields

        #region Constructors (1)

        static AudioProgressBarMeter()
        {
            // Makes WPF pick the theme style keyed by this type instead of the plain ProgressBar
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AudioProgressBarMeter), new FrameworkPropertyMetadata((typeof(AudioProgressBarMeter))));
        }

        public AudioProgressBarMeter()
        {
        }

        #endregion Constructors

        #region Methods (1)

        // Private Methods (1) 

        private void RefreshLayout()
        {
            // A synchronous layout pass runs first, then measure, arrange and render are marked
            // dirty for the next pass.
            this.UpdateLayout();
            this.InvalidateArrange();
            this.InvalidateMeasure();
            this.InvalidateVisual();
        }

        #endregion Methods

        #region Properties (1)

        public double LimeToYellowOffset
        {
            get { return (double)this.GetValue(LimeToYellowOffsetProperty); }
            set { this.SetValue(LimeToYellowOffsetProperty, value); }
        }

        #endregion Properties

        #region Delegates and Events (1)

        static private void OnLimeToYellowOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as AudioProgressBarMeter).RefreshLayout();
        }

        #endregion Delegates and Events
    }
}
