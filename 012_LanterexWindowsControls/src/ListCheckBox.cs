using Lanterex.Windows.Controls.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
    /// <summary>
    /// ListCheckBox requires your collection to implement the IComboCheckBoxItem
    /// interface. The collection can be any other control that implements the
    /// IEnumerable interface.
    /// </summary>
    /// <example>
    /// <ListCheckBox xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" 
    ///                xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" 
    ///                xmlns:mctrl="clr-namespace:Lanterex.Windows.Controls;assembly=Lanterex.Windows.Controls" 
    ///                Width="200" Height="25" 
    ///                HorizontalAlignment="Center" 
    ///                VerticalAlignment="Center" >
    ///                    <ListCheckBox.Items>
    ///                        <ComboCheckBoxItem ComboCheckBoxItemName="First Item" ComboCheckBoxItemIndex="1" />
    ///                        <ComboCheckBoxItem ComboCheckBoxItemName="Second Item" ComboCheckBoxItemIndex="2" />
    ///                        <ComboCheckBoxItem ComboCheckBoxItemName="Third Item" ComboCheckBoxItemIndex="3" />
    ///                        <ComboCheckBoxItem ComboCheckBoxItemName="Fourth Item" ComboCheckBoxItemIndex="4" />
    ///                    </ListCheckBox.Items>
    /// </ListCheckBox>
    /// </example>
    /// 
    /// <summary>
    /// Custom ListView that extends the ListView control.
    /// Specifically designed to support checkboxes in the
    /// ListView items and a select all / clear all checkbox.
    /// </summary>
    [System.Windows.TemplatePart(Name = "PART_ParentCheckBox", Type = typeof(CheckBox))]
    public class ListCheckBox : ListBox
    {
        private bool IsChildResponsibleForChecking = false;
        private CheckBox _CheckBox = null;
        private readonly List<IComboCheckBoxItem> _SubscribedItems = new List<IComboCheckBoxItem>();

        /// <summary>
        /// Indicates if ALL items in the control are checked.
        /// </summary>
        internal static readonly DependencyProperty IsAllCheckedProperty = DependencyProperty.Register("IsAllChecked", typeof(bool), typeof(ListCheckBox), new PropertyMetadata(false));

        /// <summary>
        /// Indicates the Text of the 'Select All' checkbox.
        /// </summary>
        internal static readonly DependencyProperty ParentTextProperty = DependencyProperty.Register("ParentText", typeof(string), typeof(ListCheckBox), new UIPropertyMetadata(Properties.Resources.ComboCheckBox_SelectAll));

        /// <summary>
        /// Constructor. Defines a custom DefaultStyleKeyProperty
        /// for correct referencing of Generic.xaml
        /// </summary>
        static ListCheckBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListCheckBox), new FrameworkPropertyMetadata(typeof(ListCheckBox)));
        }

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
        /// Monitors the checked state of an item in the dropdown list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnListBoxItemSelected(object sender, PropertyChangedEventArgs e)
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
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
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
            item.PropertyChanged -= OnListBoxItemSelected;
            item.PropertyChanged += OnListBoxItemSelected;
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
            item.PropertyChanged -= OnListBoxItemSelected;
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
            var internalItems = InternalItems;
            if (!IsAllChecked)
            {
                if (internalItems.Any(i => i.IsChecked))
                {
                    ParentText = Properties.Resources.ComboCheckBox_SelectAll;
                }
                else
                {
                    ParentText = Properties.Resources.ComboCheckBox_SelectAll;
                }
            }
            else
            {
                ParentText = Properties.Resources.ComboCheckBox_UnSelectAll;
            }
        }

        /// <summary>
        /// Converts the ItemsSource to a List of IComboCheckBoxItems.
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

        #endregion // Helper Methods

        #region Properties

        /// <summary>
        /// Gets and sets a value indicating whether all of the items are checked. 
        /// </summary>
        internal bool IsAllChecked
        {
            get { return (bool)GetValue(IsAllCheckedProperty); }
            private set { SetValue(IsAllCheckedProperty, value); }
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
