/*
 * Code-behind for a legend header that, on first load, sizes its left and right border lines to
 * split the space beside the header text evenly.
 */
using System.Windows;

namespace RENRILIA.EDIDManager.II.Views
{
    /// <summary>
    /// Interaction logic for HorizontalLegendboxView.xaml
    /// </summary>
    public partial class HorizontalLegendboxView
    {
        public HorizontalLegendboxView()
        {
            this.Loaded += HorizontalLegendboxView_Loaded;
            this.InitializeComponent();
        }

        void HorizontalLegendboxView_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= HorizontalLegendboxView_Loaded;

            var gridWidth = this.ugLegend.ActualWidth;
            var txtWidth = this.tbHeader.ActualWidth;

            // Example: a grid of 300 and text of 100 give 100 per side. If the text fills the
            // grid, both sides fall back to the left border's MinWidth.
            var startEndLinesWidth = ((gridWidth - txtWidth) / 2);
            if (startEndLinesWidth < bdLeftBorder.MinWidth)
            {
                startEndLinesWidth = bdLeftBorder.MinWidth;
            }

            bdLeftBorder.Width = startEndLinesWidth;
            bdRightBorder.Width = startEndLinesWidth;
         }
       
    }
}
