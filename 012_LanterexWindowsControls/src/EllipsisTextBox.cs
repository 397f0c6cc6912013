/*
 * Keeps a text box read-only with an arrow cursor until it is double-clicked, which makes it
 * editable with a white background and an I-beam cursor and can select all text. Losing focus
 * clears the selection, makes it read-only again and sets a transparent background.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lanterex.Windows.Controls
{
    [Obsolete("As of version 1.0.1.37, the EllipsisTextBox control is no longer supported. Please use the EditableLabel control.")]
    public class EllipsisTextBox : TextBox
    {
        public static readonly DependencyProperty TextTrimmingProperty;
        public static readonly DependencyProperty SelectAllDoubleClickProperty;
        public EllipsisTextBox()
        {
        }

        /// <summary>
        /// Registers both properties, with defaults of CharacterEllipsis and true, and makes a
        /// style keyed on this type the default style.
        /// </summary>
        static EllipsisTextBox()
        {
            TextTrimmingProperty = DependencyProperty.Register(
                "TextTrimming",
                typeof(TextTrimming),
                typeof(EllipsisTextBox),
                new UIPropertyMetadata(TextTrimming.CharacterEllipsis));

            SelectAllDoubleClickProperty = DependencyProperty.Register(
                "SelectAllDoubleClick",
                typeof(bool),
                typeof(EllipsisTextBox),
                new UIPropertyMetadata(true));

            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(EllipsisTextBox),
                new FrameworkPropertyMetadata(typeof(EllipsisTextBox)));
        }

        protected override void OnIsKeyboardFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusedChanged(e);

            // Read-only follows the new keyboard-focus value: gaining focus sets it and losing
            // focus clears it.
            IsReadOnly = (bool)e.NewValue;

            Cursor = Cursors.Arrow;
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Collapses the selection to an empty range at the start, so no highlight remains once
            // read-only.
            Select(0, 0);
            IsReadOnly = true;
            Background = new SolidColorBrush(Colors.Transparent);
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            IsReadOnly = false;
            Background = new SolidColorBrush(Colors.White);
            Cursor = Cursors.IBeam;

            if (this.SelectAllDoubleClick)
            {
                // Any exception from SelectAll is swallowed, so the box stays editable without a
                // selection.
                try
                {
                    SelectAll();
                }
                catch
                {

                }
            }

          
        }

        public TextTrimming TextTrimming
        {
            get { return (TextTrimming)GetValue(TextTrimmingProperty); }
            set { SetValue(TextTrimmingProperty, value); }
        }

        public bool SelectAllDoubleClick
        {
            get { return (bool)GetValue(SelectAllDoubleClickProperty); }
            set { SetValue(SelectAllDoubleClickProperty, value); }
        }
    }

   
}
