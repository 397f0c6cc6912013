/*
 * Extends a ListBox so that its items panel, a ScreenPanel, follows the grid settings held on this
 * control. Five layout properties (the two mullions, Columns, Rows and Scaler) share one change
 * callback, and that callback copies all five onto the panel. GridCellSize and ShowGridLine have
 * no callback, so they are never copied. The panel is looked up when the template is applied, and
 * any values set before then are pushed to it in one batch at that point.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls.ScreenControl
{
    public class ScreenConfigurator : ListBox
    {
        public static readonly DependencyProperty HorizontalMullionProperty;
        public static readonly DependencyProperty VerticalMullionProperty;
        public static readonly DependencyProperty ColumnsProperty;
        public static readonly DependencyProperty RowsProperty;
        public static readonly DependencyProperty ScalerProperty;
        public static readonly DependencyProperty GridCellSizeProperty;
        public static readonly DependencyProperty ShowGridLineProperty;

        /// <summary>
        /// Besides registering the properties, overriding the default style key makes the control
        /// use a style keyed by its own type instead of the ListBox style.
        /// </summary>
        static ScreenConfigurator()
        {
            // Mullions, Columns and Rows default to 0, and while Columns or Rows is 0 the panel
            // skips its grid layout.
            HorizontalMullionProperty = DependencyProperty.Register("HorizontalMullion",
                typeof (int),
                typeof (ScreenConfigurator),
                new PropertyMetadata(0, OnStatsChanged));

            VerticalMullionProperty = DependencyProperty.Register("VerticalMullion",
                typeof (int),
                typeof (ScreenConfigurator), new PropertyMetadata(0, OnStatsChanged));

            ColumnsProperty = DependencyProperty.Register("Columns",
                typeof (int),
                typeof (ScreenConfigurator), new PropertyMetadata(0, OnStatsChanged));

            RowsProperty = DependencyProperty.Register("Rows",
                typeof (int),
                typeof (ScreenConfigurator), new PropertyMetadata(0, OnStatsChanged));

            // Scaler defaults to 1.0, so mullion widths are used as given until it is changed.
            ScalerProperty = DependencyProperty.Register("Scaler",
                typeof (double),
                typeof (ScreenConfigurator),
                new PropertyMetadata(1.0, OnStatsChanged));

            GridCellSizeProperty = DependencyProperty.Register("GridCellSize",
                typeof (Size),
                typeof (ScreenConfigurator),
                new PropertyMetadata(new Size(20, 20)));

            ShowGridLineProperty = DependencyProperty.Register("ShowGridLine",
                typeof (bool),
                typeof (ScreenConfigurator), new PropertyMetadata(true));

            DefaultStyleKeyProperty.OverrideMetadata(typeof (ScreenConfigurator), new FrameworkPropertyMetadata(typeof (ScreenConfigurator)));
        }

        public int HorizontalMullion
        {
            get { return (int) GetValue(HorizontalMullionProperty); }
            set { SetValue(HorizontalMullionProperty, value); }
        }

        public int VerticalMullion
        {
            get { return (int) GetValue(VerticalMullionProperty); }
            set { SetValue(VerticalMullionProperty, value); }
        }

        public int Columns
        {
            get { return (int) GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public int Rows
        {
            get { return (int) GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        public double Scaler
        {
            get { return (double) GetValue(ScalerProperty); }
            set { SetValue(ScalerProperty, value); }
        }

        public Size GridCellSize
        {
            get { return (Size) GetValue(GridCellSizeProperty); }
            set { SetValue(GridCellSizeProperty, value); }
        }

        public bool ShowGridLine
        {
            get { return (bool) GetValue(ShowGridLineProperty); }
            set { SetValue(ShowGridLineProperty, value); }
        }

        /// <summary>
        /// The callback ignores which property changed and re-sends the whole set, so the panel
        /// never holds a mix of old and new values.
        /// </summary>
        private static void OnStatsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as ScreenConfigurator;
            if (p != null) p.UpdateDisplayConfPanelStats();
        }

        /// <summary>
        /// The panel found in the template stays null until OnApplyTemplate runs, and until then
        /// property changes are only stored on this control.
        /// </summary>
        private ScreenPanel _configPanel;

        /// <summary>
        /// The values go through the panel's CLR setters, which clear its layout cache when a value
        /// differs. The int mullion values widen to the panel's double properties.
        /// </summary>
        private void UpdateDisplayConfPanelStats()
        {
            if (_configPanel == null) return;
            _configPanel.Rows = Rows;
            _configPanel.Columns = Columns;
            _configPanel.HorizontalMullion = HorizontalMullion;
            _configPanel.VerticalMullion = VerticalMullion;
            _configPanel.Scaler = Scaler;
        }

        /// <summary>
        /// The panel can be searched for only once the template exists; the update that follows
        /// applies values that were set earlier, such as in XAML.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _configPanel = ControlHelperLib.UIHelper.GetItemsPanel<ScreenPanel>(this);
            UpdateDisplayConfPanelStats();
        }
    }
}
