// Stand-in for the Telerik UI suite for WPF (Telerik.Windows.Controls), which no registry serves: the data grid that
// RadGridView builds on, here WPF's own DataGrid. The hierarchy's child template is shown as the row's details.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewDataControl : DataGrid
    {
        /// <summary>The template of what a row holds below it (a child grid), shown as the row's details.</summary>
        public static readonly DependencyProperty HierarchyChildTemplateProperty = DependencyProperty.Register(
            "HierarchyChildTemplate", typeof(DataTemplate), typeof(GridViewDataControl),
            new PropertyMetadata(null, (d, e) => ((GridViewDataControl)d).RowDetailsTemplate = (DataTemplate)e.NewValue));

        /// <summary>Raised when the grid has been given its data.</summary>
        public event EventHandler<EventArgs> DataLoaded;

        public DataTemplate HierarchyChildTemplate
        {
            get { return (DataTemplate)GetValue(HierarchyChildTemplateProperty); }
            set { SetValue(HierarchyChildTemplateProperty, value); }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            if (DataLoaded != null)
                DataLoaded(this, EventArgs.Empty);
        }
    }
}
