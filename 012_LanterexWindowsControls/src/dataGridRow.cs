/*
 * A DataGridRow with its own default style key and three properties for the row's checkbox:
 * whether it is checked, whether it is enabled and whether it can be hit-tested.
 * DataGridwithCheckbox creates these rows as item containers and finds the checkbox named
 * PART_ItemCheckBox inside them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
    [TemplatePart(Name = "PART_ItemCheckBox", Type = typeof(CheckBox))]
    public class dataGridRow : DataGridRow
    {
        static dataGridRow()
        {
            // This points implicit style lookup at dataGridRow's own type instead of
            // DataGridRow's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(dataGridRow), new FrameworkPropertyMetadata(typeof(dataGridRow)));

        }

        #region ItemCheckBoxChecked
        /// <summary>
        /// The checked state starts unchecked and has no change callback, so setting it only
        /// affects what reads or binds to it.
        /// </summary>
        public static readonly DependencyProperty ItemCheckBoxCheckedProperty = DependencyProperty.Register(
                               "ItemCheckBoxChecked", typeof(bool), typeof(dataGridRow),
                               new PropertyMetadata(false));
        public bool ItemCheckBoxChecked
        {
            get { return (bool)GetValue(ItemCheckBoxCheckedProperty); }
            set { SetValue(ItemCheckBoxCheckedProperty, value); }
        }

        #endregion
        #region ItemCheckBoxIsEnabled
        /// <summary>
        /// The enabled flag defaults to true, and so does the hit-test flag below.
        /// </summary>
        public static readonly DependencyProperty ItemCheckBoxIsEnabledProperty = DependencyProperty.Register(
                               "ItemCheckBoxIsEnabled", typeof(bool), typeof(dataGridRow),
                               new PropertyMetadata(true));
        public bool ItemCheckBoxIsEnabled
        {
            get { return (bool)GetValue(ItemCheckBoxIsEnabledProperty); }
            set { SetValue(ItemCheckBoxIsEnabledProperty, value); }
        }
        #endregion

        #region ItemCheckBoxIsHitTestVisible
        public static readonly DependencyProperty ItemCheckBoxIsHitTestVisibleProperty = DependencyProperty.Register(
                               "ItemCheckBoxIsHitTestVisible", typeof(bool), typeof(dataGridRow),
                               new PropertyMetadata(true));
        public bool ItemCheckBoxIsHitTestVisible
        {
            get { return (bool)GetValue(ItemCheckBoxIsHitTestVisibleProperty); }
            set { SetValue(ItemCheckBoxIsHitTestVisibleProperty, value); }
        }
        #endregion
    }

}
