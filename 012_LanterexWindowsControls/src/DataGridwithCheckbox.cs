/*
 * A DataGrid whose rows are dataGridRow containers, each holding a checkbox named
 * PART_ItemCheckBox, plus a header checkbox that checks every enabled row. Row checkboxes are
 * found by name in each row container's visual tree, so only rows with generated containers take
 * part. Mouse presses on both kinds of checkbox are caught in the preview phase, the checkbox is
 * toggled by hand and the event is marked handled. Every layout pass and every item change
 * recounts checked rows to set the header box. Between passes, the row click handler keeps
 * selectedboxCount up to date and uses NotavailableCount, the disabled count.
 */
using System.Windows.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Lanterex.Windows.Controls.Core.Utilities;
using System.Windows.Interactivity;
using System.Collections.Specialized;
namespace Lanterex.Windows.Controls
{
    [TemplatePart(Name = CheckAllCheckboxName, Type = typeof(CheckBox))]
    [TemplatePart(Name = ItemCheckboxName, Type = typeof(CheckBox))]
    [TemplatePart(Name = CheckAllAreaBorderName, Type = typeof(CheckBox))]

    public class DataGridwithCheckbox : DataGrid
    {
        #region Fields
        private const string CheckAllCheckboxName = "PART_CheckAllCheckBox";
        private const string ItemCheckboxName = "PART_ItemCheckBox";
        private const string CheckAllAreaBorderName = "PART_CheckAllAreaBorder";
        private CheckBox _CheckAllBox;
        private CheckBox _itemCheckBox;
        /// <summary>
        /// This holds the number of checked rows; the layout pass writes it and each row click
        /// changes it by one.
        /// </summary>
        int selectedboxCount;
        /// <summary>
        /// This holds the number of disabled rows found by the layout pass; it is subtracted from
        /// Items.Count when deciding whether all rows are checked.
        /// </summary>
        int NotavailableCount;
        #endregion

        #region Dependency Properties

        /// <summary>
        /// The key is private and the wrapper has an internal getter and a private setter, so only
        /// this class sets the value.
        /// </summary>
        private static readonly DependencyProperty IsAllCheckedProperty =
            DependencyProperty.Register("IsAllChecked", typeof(bool), typeof(DataGridwithCheckbox), new PropertyMetadata(false));

        public static readonly DependencyProperty HeaderContentProperty =
            DependencyProperty.Register("HeaderContent", typeof(string), typeof(DataGridwithCheckbox), new PropertyMetadata(""));

        public static readonly DependencyProperty IsCheckAllBoxEnabledProperty =
            DependencyProperty.Register("IsCheckAllBoxEnabled", typeof(bool), typeof(DataGridwithCheckbox), new PropertyMetadata(true));

        public static readonly DependencyProperty RowHeaderBackgroundProperty =
                   DependencyProperty.Register("RowHeaderBackground", typeof(Brush), typeof(DataGridwithCheckbox));

        #endregion

        #region Ctor

        static DataGridwithCheckbox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DataGridwithCheckbox), new FrameworkPropertyMetadata(typeof(DataGridwithCheckbox)));
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Returns selectedboxCount as kept by the layout pass and by row clicks.
        /// </summary>
        public int SelecedCount
        {
            get
            {
                return selectedboxCount;
            }
        }
        #endregion
        #region Protected Properties
        /// <summary>
        /// The setter moves the click handler from the old header checkbox to the new one, so
        /// applying the template again leaves no handler on a discarded box.
        /// </summary>
        protected CheckBox CheckAllBox
        {
            get { return _CheckAllBox; }
            set
            {
                if (_CheckAllBox != null)
                {
                    _CheckAllBox.PreviewMouseLeftButtonDown -= CheckAllCheckBox_PreviewMouseLeftButtonDown;
                }

                _CheckAllBox = value;

                if (_CheckAllBox != null)
                {
                    _CheckAllBox.PreviewMouseLeftButtonDown += CheckAllCheckBox_PreviewMouseLeftButtonDown;
                }

            }
        }

        /// <summary>
        /// Only a checkbox named PART_ItemCheckBox gets the click handler; any other value is
        /// stored without one.
        /// </summary>
        protected CheckBox ItemCheckBox
        {
            get { return _itemCheckBox; }
            set
            {
                if (_itemCheckBox != null && _itemCheckBox.Name == ItemCheckboxName)
                {
                    _itemCheckBox.PreviewMouseLeftButtonDown -= ItemCheckBox_PreviewMouseLeftButtonDown;
                }

                _itemCheckBox = value;

                if (_itemCheckBox != null && _itemCheckBox.Name == ItemCheckboxName)
                {
                    _itemCheckBox.PreviewMouseLeftButtonDown += ItemCheckBox_PreviewMouseLeftButtonDown;
                }

            }
        }

        #endregion

        #region Protected overides 

        /// <summary>
        /// Every generated row is a dataGridRow rather than a plain DataGridRow.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new dataGridRow();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Template parts are read after base.OnApplyTemplate. The border is cast without a
            // null check, so the template is expected to contain PART_CheckAllAreaBorder as a
            // Border.
            CheckAllBox = GetTemplateChild(CheckAllCheckboxName) as CheckBox;
            var checkAllAreaBorder = GetTemplateChild(CheckAllAreaBorderName) as Border;
            // Setting the width to RowHeaderWidth keeps the header checkbox area as wide as the
            // row headers.
            checkAllAreaBorder.Width = RowHeaderWidth;
            if (this != null)
                this.LayoutUpdated -= controlLayoutUpdated;
            this.LayoutUpdated += controlLayoutUpdated;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // Adding or removing items changes the total that the header state is compared
            // against.
            CheckSelectCount();
        }
        #endregion

        #region Private Event handlers

        /// <summary>
        /// Runs after every layout pass. ContainerFromItem returns null for rows without a
        /// generated container, so those rows are neither counted nor compared. The header is
        /// rewritten at each checkbox found, using the counts so far, so the last row found decides
        /// it. Example: with 5 items, 1 disabled and 4 checked, the last row gives 4 == 5 - 1, so
        /// the header is checked; if every row is disabled, 0 == 0 holds but count != 0 fails, so
        /// the header stays unchecked.
        /// </summary>
        void controlLayoutUpdated(object sender, EventArgs e)
        {
            int count = 0;
            int c = 0;
            var border = GetTemplateChild(CheckAllAreaBorderName);
            foreach (var item in this.Items)
            {
                var obj = this.ItemContainerGenerator.ContainerFromItem(item);
                if (obj != null)
                {
                    // This takes the first PART_ItemCheckBox in the depth-first order that
                    // FindAllChildren returns.
                    CheckBox checkbox = FindAllChildren(obj).FirstOrDefault(c1 => c1.Name == ItemCheckboxName) as CheckBox;
                    if (checkbox != null)
                    {
                        if (checkbox.IsChecked == true)
                        {
                            count += 1;
                            selectedboxCount = count;
                        }
                        if (!checkbox.IsEnabled)
                        {
                            c++;
                            NotavailableCount = c;
                        }
                        if (count == this.Items.Count - c && count != 0)
                        {
                            CheckAllBox.IsChecked = true;
                        }
                        else
                        {
                            CheckAllBox.IsChecked = false;
                            selectedboxCount = count;
                        }
                    }
                }
            }
            NotavailableCount = c;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Preview events tunnel from the grid downward, so the grid sees a press before the
            // pressed checkbox does; a row checkbox found here becomes ItemCheckBox and gets the
            // toggle handler.
            CheckBox cb = VisualTreeHelpers.FindAncestor<CheckBox>((DependencyObject)e.OriginalSource);

            if (cb != null)
            {
                {
                    if (cb.Name == ItemCheckboxName)
                    {
                        ItemCheckBox = cb;
                        ItemCheckBox_PreviewMouseLeftButtonDown(cb, e);
                    }
                }
            }
        }

        /// <summary>
        /// Handled is set at the end so the CheckBox does not toggle itself again after this manual
        /// toggle.
        /// </summary>
        private void CheckAllCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            CheckBox chBox = (CheckBox)sender;
            // An indeterminate header counts as unchecked, so a press checks it.
            bool value = !chBox.IsChecked.GetValueOrDefault();
            IsAllChecked = value;
            chBox.IsChecked = value;
            for (int i = 0; i < Items.Count; i++)
            {
                DataGridRow dgRow = ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (dgRow != null)
                {
                    // Only rows with generated containers are reached, and row boxes that are
                    // disabled keep their current state.
                    CheckBox rowcBox = FindAllChildren(dgRow).FirstOrDefault(c1 => c1.Name == ItemCheckboxName) as CheckBox;
                    bool rowboxChecked = rowcBox.IsChecked.GetValueOrDefault();
                    if (rowcBox.IsEnabled)
                    {
                        rowcBox.IsChecked = value;
                    }

                    else
                    {
                        rowcBox.IsChecked = rowboxChecked;
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Toggles the row box by hand and moves selectedboxCount by one, updating IsAllChecked
        /// while the header box itself waits for the next layout pass. Example: with 4 items, 1
        /// disabled and a count of 2, checking a third row gives 3 == 4 - 1, so IsAllChecked
        /// becomes true.
        /// </summary>
        private void ItemCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CheckBox chBox = (CheckBox)sender;

            bool value = !chBox.IsChecked.GetValueOrDefault();
            chBox.IsChecked = value;
            if (chBox.IsChecked == false)
            {
                selectedboxCount -= 1;
            }
            else
            {
                selectedboxCount += 1;
            }
            if (selectedboxCount == this.Items.Count - NotavailableCount)
            {
                IsAllChecked = true;
            }
            else
            {
                IsAllChecked = false;
            }
            e.Handled = true;
        }
        #endregion

        #region Public Dependency Properties

        internal bool IsAllChecked
        {
            get { return (bool)GetValue(IsAllCheckedProperty); }
            private set { SetValue(IsAllCheckedProperty, value); }
        }

        public string HeaderContent
        {
            get { return (string)GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }

        public bool IsCheckAllBoxEnabled
        {
            get { return (bool)GetValue(IsCheckAllBoxEnabledProperty); }
            set { SetValue(IsCheckAllBoxEnabledProperty, value); }
        }

        public Brush RowHeaderBackground
        {
            get { return (Brush)GetValue(RowHeaderBackgroundProperty); }
            set { SetValue(RowHeaderBackgroundProperty, value); }
        }

        #endregion

        #region Public Routed Events
        /// <summary>
        /// The event bubbles from the grid up through its ancestors, carrying plain
        /// RoutedEventArgs.
        /// </summary>
        public static readonly RoutedEvent SelectedCountChangedEvent = EventManager.RegisterRoutedEvent("SelectedCountChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DataGridwithCheckbox));

        public event RoutedEventHandler SelectedCountChanged
        {
            add { AddHandler(SelectedCountChangedEvent, value); }
            remove { RemoveHandler(SelectedCountChangedEvent, value); }
        }
        #endregion

        private void RaiseSelectedCountChangedEvent()
        {
            RoutedEventArgs newEvent = new RoutedEventArgs(DataGridwithCheckbox.SelectedCountChangedEvent);
            RaiseEvent(newEvent);
        }

        /// <summary>
        /// Searches depth-first with each parent before its descendants and returns every Control
        /// in the subtree, not only direct children; elements that are not Controls are searched
        /// through but not added.
        /// </summary>
        private List<Control> FindAllChildren(DependencyObject parent)
        {
            List<Control> result = new List<Control>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is Control)
                {
                    result.Add(child as Control);
                }
                result.AddRange(FindAllChildren(child));
            }
            return result;
        }

        /// <summary>
        /// Unlike the layout pass, this compares against Items.Count without subtracting disabled
        /// rows; as in the layout pass, the last row found sets the header state.
        /// </summary>
        private void CheckSelectCount()
        {
            int count = 0;

            foreach (var item in this.Items)
            {
                var obj = this.ItemContainerGenerator.ContainerFromItem(item);
                if (obj != null)
                {
                    CheckBox checkbox = FindAllChildren(obj).FirstOrDefault(c1 => c1.Name == ItemCheckboxName) as CheckBox;
                    if (checkbox != null)
                    {
                        if (checkbox.IsChecked == true)
                        {
                            count += 1;
                        }

                        if (count == this.Items.Count)
                        {
                            CheckAllBox.IsChecked = true;
                        }

                        else
                        {
                            CheckAllBox.IsChecked = false;
                        }
                    }
                }
            }

        }
    }
}
