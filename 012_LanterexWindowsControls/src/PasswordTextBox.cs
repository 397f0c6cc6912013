using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// Provides a control analogous to <see cref="PasswordBox"/> with the ability to reveal password characters.
    /// </summary>
    [TemplatePart(Name = "PART_PasswordBox", Type = typeof(PasswordBox))]
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    public class PasswordTextBox : TextBox
    {
        #region Fields

        private bool IsTextChangedFromPasswordBox, IsTextChangedFromTextBox;

        public static readonly DependencyProperty ShowCharactersProperty;
        public static readonly DependencyProperty PasswordCharProperty;
        public static readonly DependencyProperty PasswordBoxStyleProperty;
        public static readonly DependencyProperty TextBoxStyleProperty;

        #endregion

        #region Constructors

        static PasswordTextBox()
        {
            ShowCharactersProperty = DependencyProperty.Register(
                "ShowCharacters",
                typeof(bool),
                typeof(PasswordTextBox),
                new UIPropertyMetadata(false, OnShowCharactersPropertyChanged));

            PasswordCharProperty = DependencyProperty.Register(
                "PasswordChar",
                typeof(char),
                typeof(PasswordTextBox),
                new UIPropertyMetadata('•'));

            PasswordBoxStyleProperty = DependencyProperty.Register(
                "PasswordBoxStyle",
                typeof(Style),
                typeof(PasswordTextBox),
                new UIPropertyMetadata(null));

            TextBoxStyleProperty = DependencyProperty.Register(
                "TextBoxStyle",
                typeof(Style),
                typeof(PasswordTextBox),
                new UIPropertyMetadata(null));

            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(PasswordTextBox),
                new FrameworkPropertyMetadata(typeof(PasswordTextBox)));

            FocusableProperty.OverrideMetadata(
                typeof(PasswordTextBox),
                new FrameworkPropertyMetadata(false));

            KeyboardNavigation.TabNavigationProperty.OverrideMetadata(
                typeof(PasswordTextBox),
                new FrameworkPropertyMetadata(KeyboardNavigationMode.Local));
        }

        #endregion

        #region Methods

        #region Other Methods

        List<string> ItemsBeforeApplyTemplate = new List<string>();

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            PasswordBox = GetTemplateChild("PART_PasswordBox") as PasswordBox;
            TextBox = GetTemplateChild("PART_TextBox") as TextBox;

            PasswordBox.PasswordChanged += (s, e) =>
            {
                if (IsTextChangedFromTextBox)
                    return;

                if (TextBox.Text != PasswordBox.Password)
                {
                    IsTextChangedFromPasswordBox = true;
                    TextBox.Text = PasswordBox.Password;
                    IsTextChangedFromPasswordBox = false;
                }
            };

            TextBox.TextChanged += (s, e) =>
            {
                SetValue(TextProperty, TextBox.Text);

                if (IsTextChangedFromPasswordBox)
                    return;

                IsTextChangedFromTextBox = true;
                PasswordBox.Password = TextBox.Text;
                IsTextChangedFromTextBox = false;
            };

            if(ItemsBeforeApplyTemplate.Count > 0)
            {
                PasswordBox.Password = ItemsBeforeApplyTemplate.LastOrDefault();
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (IsTextChangedFromPasswordBox || IsTextChangedFromTextBox)
                return;

            base.OnTextChanged(e);
            var value = Text;
            
            if(PasswordBox == null && TextBox == null)
            {
                ItemsBeforeApplyTemplate.Add(value);
                return;
            }

            PasswordBox.Password = value;
            TextBox.Text = value;
        }

        #endregion

        #endregion

        #region Properties

        #region Readonly Properties

        /// <summary>
        /// Gets a reference to the underlying <see cref="PasswordBox"/>.
        /// </summary>
        protected PasswordBox PasswordBox { get; private set; }

        /// <summary>
        /// Gets a reference to the underlying <see cref="System.Windows.Controls.TextBox"/>.
        /// </summary>
        protected TextBox TextBox { get; private set; }

        #endregion

        #region Standard Properties

        /// <summary>
        /// Gets or sets a value indicating whether to show password characters or not.
        /// </summary>
        public bool ShowCharacters
        {
            get { return (bool)GetValue(ShowCharactersProperty); }
            set { SetValue(ShowCharactersProperty, value); }
        }

        private static void OnShowCharactersPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var valid = args.NewValue != null;

            if (valid == false)
                return;

            var validValue = (bool)args.NewValue;
        }

        /// <summary>
        /// Gets or sets the character used to mask password characters.
        /// </summary>
        public char PasswordChar
        {
            get { return (char)GetValue(PasswordCharProperty); }
            set { SetValue(PasswordCharProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for the underlying <see cref="PasswordBox"/>.
        /// </summary>
        public Style PasswordBoxStyle
        {
            get { return (Style)GetValue(PasswordBoxStyleProperty); }
            set { SetValue(PasswordBoxStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for the underlying <see cref="System.Windows.Controls.TextBox"/>.
        /// </summary>
        public Style TextBoxStyle
        {
            get { return (Style)GetValue(TextBoxStyleProperty); }
            set { SetValue(TextBoxStyleProperty, value); }
        }

        #endregion

        #endregion
    }
}
