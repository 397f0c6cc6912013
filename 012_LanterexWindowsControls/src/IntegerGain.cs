using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Deprecated numeric gain control for integer values.
    /// </summary>
    [Obsolete("The IntegerGain control has been deprecated as of v0.0.0.51. Please use the new IntegerGainSlider control. It bears the same interface signature, so there's no worries about breaking changes.", true)]
    public class IntegerGain : IntegerUpDown
    {
        /// <summary>
        /// Holds the string value that will be displayed in the ValueText Textblock.
        /// </summary>
        public static readonly DependencyProperty ValueStringProperty = DependencyProperty.Register("ValueString", typeof(string), typeof(IntegerGain),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Holds a collection of IntegerGainLabels that are created when 
        /// the Minimum, Maximum, Label and LabelList properties are set.
        /// </summary>
        public static readonly DependencyProperty IntegerGainLabelsProperty = DependencyProperty.Register("IntegerGainLabels", typeof(ObservableCollection<IntegerGainLabel>),
            typeof(IntegerGain), new UIPropertyMetadata(new ObservableCollection<IntegerGainLabel>()));

        /// <summary>
        /// Overrides the default style and the numeric metadata of the control.
        /// </summary>
        static IntegerGain()
        {
            IntegerGain.DefaultStyleKeyProperty.OverrideMetadata(typeof(IntegerGain), new FrameworkPropertyMetadata(typeof(IntegerGain)));
            IntegerGain.DefaultValueProperty.OverrideMetadata(typeof(IntegerGain), new FrameworkPropertyMetadata(0));
            IntegerGain.IncrementProperty.OverrideMetadata(typeof(IntegerGain), new FrameworkPropertyMetadata(1));
            IntegerGain.MaximumProperty.OverrideMetadata(typeof(IntegerGain), new FrameworkPropertyMetadata(Int32.MaxValue));
            IntegerGain.MinimumProperty.OverrideMetadata(typeof(IntegerGain), new FrameworkPropertyMetadata(Int32.MinValue));
        }

        /// <summary>
        ///Series of events triggered when loaded from XAML.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Gets and sets the value of the ValueString property from the XAML file.
        /// </summary>
        public string ValueString
        {
            get { return (string)GetValue(ValueStringProperty); }
            set { SetValue(ValueStringProperty, value); }
        }

        /// <summary>
        /// Gets and sets the list of IntegerView labels.
        /// </summary>
        public ObservableCollection<IntegerGainLabel> IntegerGainLabels
        {
            get { return (ObservableCollection<IntegerGainLabel>)GetValue(IntegerGainLabelsProperty); }
            set { SetValue(IntegerGainLabelsProperty, value); }
        }

        #region Public Constructor

        /// <summary>
        /// Constructor. Initializes components and sets styles.
        /// </summary>
        public IntegerGain()
        {
            //sets specific styles for the control
            var dd = new ResourceDictionary
                {
                    Source = new Uri("/Lanterex.Windows.Controls;component/GainControl/Themes/Generic.xaml", UriKind.RelativeOrAbsolute)
                };
            this.Style = dd["IntegerUpDownStyle"] as Style;

            //initialize the dependency properties
            this.SetValue(IntegerGainLabelsProperty, new ObservableCollection<IntegerGainLabel>());
            this.SizeChanged += IntegerGain_SizeChanged;

            //attach an event to the textbox.
            //the textbox is not available yet when the constructor runs, so there is a delay before it is
            //ready to attach.
            LoadTimer = new Timer(200);
            LoadTimer.Elapsed += LoadTimer_Elapsed;
            Loaded += (s, p) => { if (LoadTimer != null) LoadTimer.Start(); };
            Unloaded += (s, p) => { if (LoadTimer != null) LoadTimer.Stop(); };
        }

        /// <summary>
        /// Attaches an event to the internal textbox to change the ValueString property
        /// when the textbox text changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (LoadTimer != null && TextBox != null)
                {
                    LoadTimer.Stop();
                    TextBox.TextChanged += (s, p) => { ValueString = TextBox.Text; };
                    LoadTimer.Dispose();
                    LoadTimer = null;
                }
            }));
        }

        /// <summary>
        /// Adjusts the size of the gain labels when the user resizes the control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IntegerGain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Height > 0 || ActualHeight > 0)
            {
                UpdateGainLabels();
            }
        }

        private Timer LoadTimer = null;

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the positions of the Gain Label items based off the Mininum and Maximum Properties
        /// of the control.
        /// </summary>
        private void UpdateGainLabels()
        {
            if (IntegerGainLabels == null) return;
            if (Minimum != null && Maximum != null)
            {
                double height = ActualHeight - 45 + 4; //there are margins, padding and the slider on the level that need to be taken into account
                foreach (IntegerGainLabel gainLabel in IntegerGainLabels)
                {
                    if (gainLabel != null)
                    {
                        //ensures that value is within range of min and max
                        if (gainLabel.ValuePosition < Minimum)
                            gainLabel.ValuePosition = (int)Minimum;
                        if (gainLabel.ValuePosition > Maximum)
                            gainLabel.ValuePosition = (int)Maximum;

                        //if we have some valid control numbers, continue on and calculate marker positions
                        if (Maximum > Minimum)
                        {
                            var denominator = (double)Maximum - (double)Minimum;

                            if (denominator != 0)
                            {
                                double percent = (((double)gainLabel.ValuePosition - (double)Minimum) * 100) / denominator;
                                double posHeight = (height - (height * percent) / 100);
                                gainLabel.Margin = new Thickness(Margin.Left, posHeight - 2, Margin.Right, 0);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }

}
