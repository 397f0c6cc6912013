/*
 * Keeps a string property, ValueString, in step with the text of the inherited TextBox of an
 * integer up-down. TextBox may not exist when the control loads, so a 200 ms timer polls for it on
 * the UI dispatcher, running between Loaded and Unloaded. Once TextBox is found, a TextChanged
 * handler copies each edit into ValueString, and the timer is disposed and cleared. The class also
 * adds a MaxLength property.
 */
using Lanterex.Windows.Controls.Core;
using System;
using System.Windows;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Passing true makes any use of this type a compile-time error rather than a warning.
    /// </summary>
    [Obsolete("This control is now obsolete. Please use the Lanterex.Windows.Controls.IntegerUpDown.", true)]
    public class IntegerUpDownControl : IntegerUpDown
    {
        #region Fields

        /// <summary>
        /// Binds two-way by default, so a plain binding in markup receives each text change.
        /// </summary>
        public static readonly DependencyProperty ValueStringProperty = DependencyProperty.Register("ValueString", typeof(String), typeof(IntegerUpDownControl), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        private System.Timers.Timer LoadTimer;

        /// <summary>
        /// Holds 2 until it is set; the MaxLength wrapper reads and writes it.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(TimeSelector), new PropertyMetadata(2));

        #endregion

        #region Properties

        public String ValueString
        {
            get { return (String)this.GetValue(ValueStringProperty); }
            set { this.SetValue(ValueStringProperty, value); }
        }

        #endregion

        #region Constructor
        
        static IntegerUpDownControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(IntegerUpDownControl), new FrameworkPropertyMetadata(typeof(IntegerUpDownControl)));
            // For this subtype only, these give a default of 0, a step of 1 and the full Int32
            // range.
            IntegerUpDown.DefaultValueProperty.OverrideMetadata(typeof(IntegerUpDownControl), new FrameworkPropertyMetadata(0));
            IntegerUpDown.IncrementProperty.OverrideMetadata(typeof(IntegerUpDownControl), new FrameworkPropertyMetadata(1));
            IntegerUpDown.MaximumProperty.OverrideMetadata(typeof(IntegerUpDownControl), new FrameworkPropertyMetadata(Int32.MaxValue));
            IntegerUpDown.MinimumProperty.OverrideMetadata(typeof(IntegerUpDownControl), new FrameworkPropertyMetadata(Int32.MinValue));
        }

        #endregion

        #region Private Methods

        public IntegerUpDownControl()
            : base()
        {
            LoadTimer = new System.Timers.Timer(200);
            LoadTimer.Elapsed += LoadTimer_Elapsed;
            // Stopping on Unloaded pauses polling, and a later Loaded restarts it; both do nothing
            // once the timer is cleared.
            Loaded += (s, a) => { if (LoadTimer != null) LoadTimer.Start(); };
            Unloaded += (s, a) => { if (LoadTimer != null) LoadTimer.Stop(); };
        }

        #endregion

        #region Event Handlers

        private void LoadTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread every 200 ms, so the check runs on the
            // control's dispatcher.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (LoadTimer != null && TextBox != null)
                {
                    LoadTimer.Stop();
                    TextBox.TextChanged += (s, p) => { ValueString = TextBox.Text; };
                    LoadTimer.Dispose();
                    // Clearing the field makes queued ticks and later Loaded or Unloaded events
                    // no-ops.
                    LoadTimer = null;
                }
            }));
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        #endregion
    }
}
