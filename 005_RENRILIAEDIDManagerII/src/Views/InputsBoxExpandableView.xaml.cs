/*
 * WPF user control code-behind whose constructor builds the control's XAML-defined layout; the
 * class adds no state of its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>
    /// Interaction logic for InputsBoxExpandableView.xaml
    /// </summary>
    public partial class InputsBoxExpandableView : UserControl
    {
        public InputsBoxExpandableView()
        {
            // InitializeComponent creates the markup's elements, so any code touching named
            // elements must run after this call.
            InitializeComponent();
        }

        private void ChildDataGrid_DataLoaded(object sender, EventArgs e)
        {
        }
    }
}
