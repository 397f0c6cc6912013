using System.Windows.Controls;

namespace RENRILIA.EDIDEditor.Main.Views
{
    /// <summary>
    /// The detailed timings tab; DataContext is DetailedTimingsTabVM. Each entry is shown with the template that
    /// DetailedTimingTemplateSelector picks.
    /// </summary>
    public partial class DetailedTimingsTabView : UserControl
    {
        public DetailedTimingsTabView()
        {
            InitializeComponent();
            DetailedTimingsList.ItemTemplateSelector = new DetailedTimingTemplateSelector(this);
        }
    }
}
