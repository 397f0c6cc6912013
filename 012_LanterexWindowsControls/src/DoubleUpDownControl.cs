/*
 * Keeps a string property, ValueString, in step with the text of the inherited TextBox of a double
 * up-down. TextBox may not exist when the control loads, so a 200 ms timer polls for it on the UI
 * dispatcher, running between Loaded and Unloaded. Once TextBox is found, a TextChanged handler
 * copies each edit into ValueString, and the timer is disposed and cleared.
 */
using Lanterex.Windows.Controls.Core;
using System;
using System.Windows;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Passing true makes any use of this type a compile-time error rather than a warning.
    /// </summary>
    [Obsolete("This control is now obsolete. Please use the Lanterex.Windows.Controls.DoubleUpDown.", true)]
    public class DoubleUpDownControl : DoubleUpDown
    {
        #region Fields

        /// <summary>
        /// Binds two-way by default, so a plain binding in markup pushes the copied text back to
        /// its source.
        /// </summary>
        public static readonly DependencyProperty ValueStringProperty = DependencyProperty.Register("ValueString", typeof(String), typeof(DoubleUpDownControl), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        private System.Timers.Timer LoadTimer;

        #endregion

        #region Properties

        public String ValueString
        {
            get { return (String)this.GetValue(ValueStringProperty); }
            set { this.SetValue(ValueStringProperty, value); }
        }

        #endregion

        #region Constructor

        static DoubleUpDownControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleUpDownControl), new FrameworkPropertyMetadata(typeof(DoubleUpDownControl)));
            // For this subtype only, these give a default of 0, a step of 1 and the full double
            // range.
            DoubleUpDown.DefaultValueProperty.OverrideMetadata(typeof(DoubleUpDownControl), new FrameworkPropertyMetadata(0.00));
            DoubleUpDown.IncrementProperty.OverrideMetadata(typeof(DoubleUpDownControl), new FrameworkPropertyMetadata(1.00));
            DoubleUpDown.MaximumProperty.OverrideMetadata(typeof(DoubleUpDownControl), new FrameworkPropertyMetadata(Double.MaxValue));
            DoubleUpDown.MinimumProperty.OverrideMetadata(typeof(DoubleUpDownControl), new FrameworkPropertyMetadata(Double.MinValue));
        }

        #endregion

        #region Private Methods

        public DoubleUpDownControl()
            : base()
        {
            LoadTimer = new System.Timers.Timer(200);
            LoadTimer.Elapsed += LoadTimer_Elapsed;
            Loaded += (s, p) => { if (LoadTimer != null) LoadTimer.Start(); };
            Unloaded += (s, p) => { if (LoadTimer != null) LoadTimer.Stop(); };
        }

        #endregion

        #region Event Handlers

        private void LoadTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so the TextBox check and the wiring are queued
            // to the control's dispatcher.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Ticks queued before disposal find LoadTimer null and do nothing, so the
                // TextChanged handler is attached once.
                if (LoadTimer != null && TextBox != null)
                {
                    LoadTimer.Stop();
                    TextBox.TextChanged += (s, p) => { ValueString = TextBox.Text; };
                    LoadTimer.Dispose();
                    LoadTimer = null;
                }
            }));
        }

        #endregion
    }
}
