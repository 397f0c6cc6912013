using System;
using System.Windows;
using System.Windows.Input;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Represents a control that allows the entire date to be pieced apart so that each 
    /// part of the date has its own part. So as the user makes a change to the hour, 
    /// the minute, second, etc., will stay the same. 
    /// </summary>
    public class TimePartUpDown : NumericUpDown<int>
    {
        /// <summary>
        /// Identifies the DefaultValue dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultValueProperty;

        /// <summary>
        /// Identifies the SelectAllOnGotFocus dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectAllOnGotFocusProperty;

        /// <summary>
        /// Identifies the TimePart dependency property.
        /// </summary>
        public static readonly DependencyProperty TimePartProperty;

        /// <summary>
        /// Initializes the static properties of the <see cref="TimePartUpDown"/> class.
        /// </summary>
        static TimePartUpDown()
        {
            DefaultValueProperty = DependencyProperty.Register("DefaultValue", typeof(int),
                typeof(TimePartUpDown), new UIPropertyMetadata(0));

            SelectAllOnGotFocusProperty = DependencyProperty.Register("SelectAllOnGotFocus",
                typeof(bool), typeof(TimePartUpDown), new PropertyMetadata(true));

            TimePartProperty = DependencyProperty.Register("TimePart", typeof(DateTimePart),
                typeof(TimePartUpDown), new FrameworkPropertyMetadata(DateTimePart.Other,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimePartPropertyChanged));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimePartUpDown),
                new FrameworkPropertyMetadata(typeof(TimePartUpDown)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimePartUpDown"/> class.
        /// </summary>
        public TimePartUpDown()
        {
            this.DefaultTime = DateTime.Now;
            this.UpdateTime(0);
        }

        /// <summary>
        /// A dependency property for the default value.
        /// </summary>
        public int DefaultValue
        {
            get { return (int)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        /// <summary>
        /// The default time.
        /// </summary>
        internal DateTime DefaultTime
        {
            get;
            set;
        }

        /// <summary>
        /// A dependency property that indicates whether or not to select all of the text if 
        /// the control receives the focus.
        /// </summary>
        public bool SelectAllOnGotFocus
        {
            get { return (bool)GetValue(SelectAllOnGotFocusProperty); }
            set { SetValue(SelectAllOnGotFocusProperty, value); }
        }

        /// <summary>
        /// The dependency property for the time part.
        /// </summary>
        public DateTimePart TimePart
        {
            get { return (DateTimePart)GetValue(TimePartProperty); }
            set { SetValue(TimePartProperty, value); }
        }

        /// <summary>
        /// Called when the <see cref="TimePart"/> dependency property changes.
        /// </summary>
        /// <param name="d">
        /// The object for which the property has changed, cast to
        /// a <see cref="DependencyObject"/>.
        /// </param>
        /// <param name="args">Provides data for <see cref="DependencyPropertyChangedEventArgs"/></param>
        private static void OnTimePartPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as TimePartUpDown).UpdateTime(0);

            var ctrl = d as TimePartUpDown;
            ctrl.UpdateLayout();
            ctrl.InvalidateVisual();
        }

        /// <summary>
        /// Increments the value of the control.
        /// </summary>
        internal void Increment()
        {
            UpdateTime(1);
        }

        /// <summary>
        /// Decrements the value of the control.
        /// </summary>
        internal void Decrement()
        {
            UpdateTime(-1);
        }

        /// <summary>
        /// Updates the state of the control.
        /// </summary>
        /// <param name="value">The value with which to update the state of the control.</param>
        protected virtual void UpdateTime(int value)
        {
            DateTime time;

            switch (this.TimePart)
            {
                case DateTimePart.Hour12:
                case DateTimePart.Hour24:
                    time = this.DefaultTime.AddHours(value);
                    DefaultTime = time;
                    this.Value = time.Hour;
                    break;

                case DateTimePart.Minute:
                    time = this.DefaultTime.AddMinutes(value);
                    DefaultTime = time;
                    this.Value = time.Minute;
                    break;

                case DateTimePart.Second:
                    time = this.DefaultTime.AddSeconds(value);
                    DefaultTime = time;
                    this.Value = time.Second;
                    break;

                case DateTimePart.Millisecond:
                    time = this.DefaultTime.AddMilliseconds(value);
                    DefaultTime = time;
                    this.Value = time.Millisecond;
                    break;
            }
        }

        /// <summary>
        /// Coerces the specified new value.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="oldValue">The old value.</param>
        /// <returns>The coerced value.</returns>
        protected override int CoerceValue(int newValue, int oldValue)
        {
            return newValue;
        }

        /// <summary>
        /// Converts the specified new text, and the specified old value, to a 
        /// usable value.
        /// </summary>
        /// <param name="txtOldValue">The old value.</param>
        /// <param name="txtNewValue">The new value.</param>
        /// <returns>The new value.</returns>
        protected override int ConvertTextToValue(string txtOldValue, string txtNewValue)
        {
            int value;

            if (int.TryParse(txtNewValue, out value))
            {
                return value;
            }

            return this.Value;
        }

        /// <summary>
        /// Converts the current value to an appropriate string.
        /// </summary>
        /// <returns>The string representation of the value.</returns>
        protected override string ConvertValueToText()
        {
            if (this.TimePart == DateTimePart.Hour12 && (this.Value >= 13 && this.Value <= 24))
            {
                var converted = this.Value - 12;
                return converted.ToString();
            }

            if (this.TimePart == DateTimePart.Hour12 && this.Value == 0)
            {
                var converted = 12;
                return converted.ToString();
            }

            if (this.TimePart == DateTimePart.Hour12 && this.Value == 0)
            {
                return 12.ToString();
            }

            if (this.TimePart == DateTimePart.Minute || this.TimePart == DateTimePart.Second)
            {
                if (this.Value >= 0 && this.Value <= 9)
                {
                    return '0'.ToString() + this.Value.ToString();
                }
            }

            return this.Value.ToString();
        }

        /// <summary>
        /// Sets a value indicating whether or not the spin button can incremented or decremented.
        /// </summary>
        protected override void SetValidSpinDirection()
        {
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="newValue">The value to validate.</param>
        /// <param name="oldValue">The old value.</param>
        protected override void ValidateValue(int oldValue, int newValue)
        {
            if (this.TimePart == DateTimePart.Hour24)
            {
                if (newValue > 23)
                {
                    this.Value = oldValue;
                    return;
                }

                if (newValue < 0)
                {
                    this.Value = oldValue;
                    return;
                }
            }

            else if (this.TimePart == DateTimePart.Hour12)
            {
                if (newValue > 23)
                {
                    this.Value = oldValue;
                    return;
                }

                if (newValue < 0)
                {
                    this.Value = oldValue;
                    return;
                }
            }

            else if (this.TimePart == DateTimePart.Minute)
            {
                if (newValue > 59)
                {
                    this.Value = oldValue;
                    return;
                }

                if (newValue < 0)
                {
                    this.Value = oldValue;
                    return;
                }
            }

            else if (this.TimePart == DateTimePart.Second)
            {
                if (newValue > 59)
                {
                    this.Value = oldValue;
                    return;
                }

                if (newValue < 0)
                {
                    this.Value = oldValue;
                    return;
                }
            }

            switch (this.TimePart)
            {
                case DateTimePart.Hour12:
                case DateTimePart.Hour24:
                    this.DefaultTime = this.DefaultTime.AddHours(newValue - this.DefaultTime.Hour);
                    break;

                case DateTimePart.Minute:
                    this.DefaultTime = this.DefaultTime.AddMinutes(newValue - this.DefaultTime.Minute);
                    break;

                case DateTimePart.Second:
                    this.DefaultTime = this.DefaultTime.AddSeconds(newValue - this.DefaultTime.Second);
                    break;

                case DateTimePart.Millisecond:
                    this.DefaultTime = this.DefaultTime.AddMilliseconds(newValue - this.DefaultTime.Millisecond);
                    break;
            }
        }

        /// <summary>
        /// Called when the increment button has been clicked.
        /// </summary>
        protected override void OnIncrement()
        {
            UpdateTime(1);
        }

        /// <summary>
        /// Called when the decrement button has been clicked.
        /// </summary>
        protected override void OnDecrement()
        {
            UpdateTime(-1);
        }

        /// <summary>
        /// Called when the left mouse button is put down while the decrement 
        /// button is being used.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">Provides data for <see cref="MouseButtonEventArgs"/></param>
        protected override void OnPreviewMouseLeftDecreaseButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Called when the left mouse button is put down while the increment 
        /// button is being used.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">Provides data for <see cref="MouseButtonEventArgs"/></param>
        protected override void OnPreviewMouseLeftIncreaseButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
