using Lanterex.Windows.Controls.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// ComboCheckBox requires your collection to implement the IComboCheckBoxItem
    /// interface. The collection can be any other control that implements the
    /// IEnumerable interface.
    /// </summary>
    /// <example>
    /// <ComboCheckBox xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" 
    ///                xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" 
    ///                xmlns:mctrl="clr-namespace:Lanterex.Windows.Controls;assembly=Lanterex.Windows.Controls" 
    ///                Width="200" Height="25" 
    ///                HorizontalAlignment="Center" 
    ///                VerticalAlignment="Center" 
    ///                TextBoxDisplayProperty="ItemName">
    ///                    <ComboCheckBox.Items>
    ///                        <ComboCheckBoxItem ComboCheckBoxItemName="First Item" ComboCheckBoxItemIndex="1" />
    ///                        <ComboCheckBoxItem ComboCheckBoxItemName="Second Item" ComboCheckBoxItemIndex="2" />
    ///                        <ComboCheckBoxItem ComboCheckBoxItemName="Third Item" ComboCheckBoxItemIndex="3" />
    ///                        <ComboCheckBoxItem ComboCheckBoxItemName="Fourth Item" ComboCheckBoxItemIndex="4" />
    ///                    </ComboCheckBox.Items>
    /// </ComboCheckBox>
    /// </example>
    [System.Windows.TemplatePart(Name = "PART_ParentCheckBox", Type = typeof(CheckBox))]
    [System.Windows.TemplatePart(Name = "PART_ItemScrollViewer", Type = typeof(ScrollViewer))]
    public class ComboCheckBox : ComboBox
    {
        private bool IsChildResponsibleForChecking = false;
        private CheckBox _CheckBox = null;
        private ScrollViewer _ScrollViewer = null;
        private readonly List<IComboCheckBoxItem> _SubscribedItems = new List<IComboCheckBoxItem>();

        /// <summary>
        /// Indicates what value needs to be written to the control's textbox. Default is Index.
        /// </summary>
        public static readonly DependencyProperty TextBoxDisplayPropertyProperty = DependencyProperty.Register(
            "TextBoxDisplayProperty", typeof(TextBoxDisplayPropertyType), typeof(ComboCheckBox), new PropertyMetadata(TextBoxDisplayPropertyType.Index));

        /// <summary>
        /// Indicates if the 'Select All' checkbox is visible. Defaul is visible.
        /// </summary>
        public static readonly DependencyProperty SelectAllVisibilityProperty = DependencyProperty.Register("SelectAllVisibility", typeof(Visibility), typeof(ComboCheckBox), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Indicates if ALL items in the control are checked.
        /// </summary>
        internal static readonly DependencyProperty IsAllCheckedProperty = DependencyProperty.Register("IsAllChecked", typeof(bool), typeof(ComboCheckBox), new PropertyMetadata(false));

        /// <summary>
        /// Indicates the Style of the control.
        /// </summary>        
        public static readonly DependencyProperty ComboBoxStyleProperty = DependencyProperty.Register("ComboBoxStyle", typeof(Style), typeof(ComboCheckBox), new PropertyMetadata(null));

        /// <summary>
        /// Indicates the Text of the 'Select All' checkbox.
        /// </summary>        
        internal static readonly DependencyProperty ParentTextProperty = DependencyProperty.Register("ParentText", typeof(string), typeof(ComboCheckBox), new UIPropertyMetadata(Properties.Resources.ComboCheckBox_SelectAll));

        /// <summary>
        /// Specifies what to display in the textbox of the control.
        /// </summary>
        public enum TextBoxDisplayPropertyType
        {
            /// <summary>
            /// Uses the IComboCheckBoxIndex.ComboCheckBoxItemIndex property.
            /// </summary>
            Index,
            /// <summary>
            /// Uses the IComboCheckBoxItem.ComboCheckBoxItemName property.
            /// </summary>
            ItemName
        }

        /// <summary>
        /// Holds a reference to the 'Select All' checkbox.
        /// </summary>
        protected CheckBox CheckBox
        {
            get { return _CheckBox; }
            set
            {
                if (_CheckBox != null)
                {
                    _CheckBox.Checked -= OnParentCheckBoxChecked;
                    _CheckBox.Unchecked -= OnParentCheckBoxUnchecked;
                }
                _CheckBox = value;
                if (_CheckBox != null)
                {
                    _CheckBox.Checked += OnParentCheckBoxChecked;
                    _CheckBox.Unchecked += OnParentCheckBoxUnchecked;
                }
            }
        }

        /// <summary>
        /// Holds a reference to the internal ScrollViewer for resizing
        /// the height of the dropdown list.
        /// </summary>
        private ScrollViewer ScrollViewer
        {
            get { return _ScrollViewer; }
            set { _ScrollViewer = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        static ComboCheckBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboCheckBox), new FrameworkPropertyMetadata(typeof(ComboCheckBox)));
        }

        /// <summary>
        /// Monitors the checked state of an item in the dropdown list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnComboBoxItemSelected(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                IsChildResponsibleForChecking = true;
                IsAllChecked = InternalItems.All(i => i.IsChecked);
                SetText();
                IsChildResponsibleForChecking = false;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            foreach (var addedItem in e.AddedItems)
            {
                var addedComboBoxItem = addedItem as IComboCheckBoxItem;
                if (addedComboBoxItem.IsChecked)
                {
                    addedComboBoxItem.IsChecked = false;
                    continue;
                }
                if (!addedComboBoxItem.IsChecked)
                {
                    addedComboBoxItem.IsChecked = true;
                    continue;
                }
            }
        }

        /// <summary>
        /// Overrides - Adds events to specific items in the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            CheckBox = GetTemplateChild("PART_ParentCheckBox") as CheckBox;
            ScrollViewer = GetTemplateChild("PART_ItemScrollViewer") as ScrollViewer;
            ScrollViewer.Height = MaxDropDownHeight - 32;
        }

        /// <summary>
        /// Update the textbox when the'Select All' checkbox is in the unchecked state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParentCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            if (IsChildResponsibleForChecking)
            {
                return;
            }
            foreach (var comboBoxItem in InternalItems)
            {
                comboBoxItem.IsChecked = false;
            }
            IsAllChecked = false;
        }

        /// <summary>
        /// Updates the textox when the 'Select All' checkbox is in the checked state. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParentCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            if (IsChildResponsibleForChecking)
            {
                return;
            }
            foreach (var comboBoxItems in InternalItems)
            {
                comboBoxItems.IsChecked = true;
            }
            IsAllChecked = true;
        }

        /// <summary>
        /// Process subscription events when the ItemsSource is changed.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ProcessSubscriptions(oldValue, newValue);
            IsAllChecked = InternalItems.All(i => i.IsChecked);
        }

        /// <summary>
        /// Process subscription events when the item in the list is changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var item in _SubscribedItems.ToList())
                {
                    UnSubscribe(item);
                }
                ProcessSubscriptions(null, Items);
            }
            else
            {
                ProcessSubscriptions(e.OldItems, e.NewItems);
            }
            IsAllChecked = InternalItems.All(i => i.IsChecked);
            SetText();
        }

        /// <summary>
        /// Attaches a checked event to an item in the control's list.
        /// </summary>
        /// <param name="item"></param>
        private void Subscribe(IComboCheckBoxItem item)
        {
            if (item == null)
            {
                return;
            }
            item.PropertyChanged -= OnComboBoxItemSelected;
            item.PropertyChanged += OnComboBoxItemSelected;
            if (!_SubscribedItems.Contains(item))
            {
                _SubscribedItems.Add(item);
            }
        }

        /// <summary>
        /// Removes a checked event from an item in the control's list.
        /// </summary>
        /// <param name="item"></param>
        private void UnSubscribe(IComboCheckBoxItem item)
        {
            if (item == null)
            {
                return;
            }
            item.PropertyChanged -= OnComboBoxItemSelected;
            _SubscribedItems.Remove(item);
        }

        #region Helper Methods

        /// <summary>
        /// Helper that process subscription events.
        /// </summary>
        /// <param name="oldItems"></param>
        /// <param name="newItems"></param>
        private void ProcessSubscriptions(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems != null)
            {
                IEnumerator enumerator = oldItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    UnSubscribe(enumerator.Current as IComboCheckBoxItem);
                }
            }
            if (newItems != null)
            {
                IEnumerator enumerator = newItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Subscribe(enumerator.Current as IComboCheckBoxItem);
                }
            }
            SetText();
        }

        /// <summary>
        /// Updates the control's textbox with the appropriate value.
        /// </summary>
        private void SetText()
        {
            var sb = new StringBuilder();
            var internalItems = InternalItems;
            if (!IsAllChecked)
            {
                if (internalItems.Any(i => i.IsChecked))
                {
                    foreach (var item in internalItems)
                    {
                        if (item.IsChecked)
                        {
                            if (TextBoxDisplayProperty == TextBoxDisplayPropertyType.Index)
                            {
                                sb.Append(item.Index);
                            }
                            else if (TextBoxDisplayProperty == TextBoxDisplayPropertyType.ItemName)
                            {
                                sb.Append(item.ItemName);
                            }
                            sb.Append(", ");
                        }
                    }
                    ParentText = Properties.Resources.ComboCheckBox_SelectAll;
                }
                else
                {
                    sb.Append(Properties.Resources.ComboCheckBox_None);
                    ParentText = Properties.Resources.ComboCheckBox_SelectAll;
                }
            }
            else
            {
                sb.Append(Properties.Resources.ComboCheckBox_All);
                ParentText = Properties.Resources.ComboCheckBox_UnSelectAll;
            }
            var index = sb.ToString().Trim().LastIndexOf(',');
            if (index > 0)
            {
                sb = sb.Remove(index, 1);
            }
            Text = sb.ToString();
        }

        #endregion // Helper Methods

        #region Properties

        /// <summary>
        /// Gets and sets the DependencyProperty for TextBoxDisplayProperty.
        /// </summary>
        public TextBoxDisplayPropertyType TextBoxDisplayProperty
        {
            get { return (TextBoxDisplayPropertyType)GetValue(TextBoxDisplayPropertyProperty); }
            set { SetValue(TextBoxDisplayPropertyProperty, value); }
        }

        /// <summary>
        /// Converts the ItemsSource to a List of IComboBoxItems.
        /// </summary>
        private List<IComboCheckBoxItem> InternalItems
        {
            get
            {
                if (Items == null)
                {
                    return new List<IComboCheckBoxItem>(0);
                }
                IEnumerator enumerator = ((IEnumerable)Items).GetEnumerator();
                var tmp = new List<IComboCheckBoxItem>();
                while (enumerator.MoveNext())
                {
                    tmp.Add(enumerator.Current as IComboCheckBoxItem);
                }
                return tmp;
            }
        }

        /// <summary>
        /// Gets and sets a value indicating if the 'Select All' checkbox is visible.
        /// </summary>
        public Visibility SelectAllVisibility
        {
            get { return (Visibility)GetValue(SelectAllVisibilityProperty); }
            set { SetValue(SelectAllVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets and sets a value indicating whether all of the items are checked. 
        /// </summary>
        internal bool IsAllChecked
        {
            get { return (bool)GetValue(IsAllCheckedProperty); }
            private set { SetValue(IsAllCheckedProperty, value); }
        }

        /// <summary>
        /// Gets and sets the style to the main ComboBox portion of the control.
        /// </summary>
        public Style ComboBoxStyle
        {
            get { return (Style)GetValue(ComboBoxStyleProperty); }
            set { SetValue(ComboBoxStyleProperty, value); }
        }

        /// <summary>
        /// Gets and sets the text for the 'Select All' checkbox.
        /// </summary>
        internal string ParentText
        {
            get { return (string)GetValue(ParentTextProperty); }
            private set { SetValue(ParentTextProperty, value); }
        }

        #endregion // Properties
    }
}
