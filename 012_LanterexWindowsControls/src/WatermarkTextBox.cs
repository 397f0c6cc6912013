using Lanterex.Windows.Controls.Core;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
    public class WatermarkTextBox : TextBox
    {
        #region Dependency Property Definitions

        public static readonly DependencyProperty SelectAllOnGotFocusProperty = DependencyProperty.Register("SelectAllOnGotFocus", typeof(Boolean), typeof(WatermarkTextBox), new PropertyMetadata(false));

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(Object), typeof(WatermarkTextBox), new UIPropertyMetadata(null));

        public static readonly DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(WatermarkTextBox), new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty IsNumericProperty = DependencyProperty.Register("IsNumeric", typeof(Boolean), typeof(WatermarkTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsNumericPropertyChanged));

        #endregion

        #region Dependency Property Setters and Getters

        /// <summary>
        /// Gets or sets the option to select all the text when the
        /// control receives focus with the keyboard.
        /// </summary>
        /// <value>
        /// true if all text should be selected when the control
        /// is given focus; otherwise, false.
        /// </value>
        public Boolean SelectAllOnGotFocus
        {
            get { return (Boolean)GetValue(SelectAllOnGotFocusProperty); }
            set { SetValue(SelectAllOnGotFocusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the watermark.
        /// </summary>
        /// <value>The watermark.</value>
        /// <remarks>Can be any object to be displayed when the
        /// <see cref="Text"/> property is null or empty
        /// (usually just a simple <see cref="String"/>).</remarks>
        public Object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Gets or sets the watermark template.
        /// </summary>
        /// <value><see cref="DataTemplate"/> that provides a visual
        /// representation of the <see cref="Watermark"/> object.</value>
        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }

        /// <summary>
        /// Whether or not the user can enter non-numeric values.
        /// </summary>
        public Boolean IsNumeric
        {
            get { return (Boolean)GetValue(IsNumericProperty); }
            set { SetValue(IsNumericProperty, value); }
        }


        #endregion

        #region Dependency Property Callbacks

        private static void OnIsNumericPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
        }

        #endregion

        static WatermarkTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WatermarkTextBox), new FrameworkPropertyMetadata(typeof(WatermarkTextBox)));
        }

        public WatermarkTextBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            // In numeric mode pasted text meets the same test as typed keys; a single-line box
            // pastes only the first line.
            if (IsNumeric)
            {
                string text = e.DataObject.GetData(DataFormats.UnicodeText) as string;
                if (text == null || !text.Split('\r', '\n')[0].All(Char.IsNumber))
                    e.CancelCommand();
            }
        }

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (IsNumeric)
            {
                if (e.Key == System.Windows.Input.Key.Back || e.Key == System.Windows.Input.Key.Tab || e.Key == System.Windows.Input.Key.NumLock || e.Key == System.Windows.Input.Key.Delete)
                {
                    return;
                }
                else if (e.Key == System.Windows.Input.Key.Return)
                {
                    SelectAll();
                    return;
                }
                else
                {
                    e.Handled = !Char.IsNumber(KeyboardInput.GetCharFromKey(e.Key));
                }
            }
        }

        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            // When the control has focus and the user clicks it
            // again, there is no GotFocus event to handle.
            // However, OnPreviewMouseLeftButtonDown() is called
            // first, and we can handle that.
            if (SelectAllOnGotFocus)
            {
                SelectAll();
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // If the control doesn't have focus, we want to give
            // it focus, but preview the event (which eats it up)
            // so there is no click to put the cursor where it
            // did not intend to be.
            if (!IsKeyboardFocused && SelectAllOnGotFocus)
            {
                e.Handled = true;
                Focus();
            }

            // Any other case and we just want to let the base have the event.
            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
