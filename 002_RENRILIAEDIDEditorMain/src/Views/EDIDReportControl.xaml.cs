using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The EDID report; DataContext is EDIDReportVM. Each row is shown with the template that RowTemplateSelector picks.
    /// </summary>
    public partial class EDIDReportControl : UserControl
    {
        public EDIDReportControl()
        {
            InitializeComponent();
            ReportRowsList.ItemTemplateSelector = new RowTemplateSelector(this);
        }
    }
}
