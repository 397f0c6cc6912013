/*
 * Displays a grid of tie boxes with row and column headers, keeping the two header scroll viewers
 * aligned with the main one and driving highlight and preset state through commands. The
 * constructor wires private commands to hover and click handlers, and each handler changes the
 * IsHighLighted, Preselected or IsEnabled flags on header and tie box objects. Preset mode
 * disables tie boxes and lets column header clicks toggle whole columns, while
 * AllOutputsPreselected tracks whether every column is preselected. Layout code fetches the three
 * named template parts, sizes them from the control's size, and syncs header offsets whenever the
 * main viewer scrolls.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lanterex.Windows.Controls.Properties;

namespace Lanterex.Windows.Controls
{
    [TemplatePart(Name = MainScrollViewerName, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = ColumnHeaderScrollViewerName, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = RowHeaderScrollViewerName, Type = typeof(ScrollViewer))]
    public class TieMatrix : Control
    {
        #region Constants

        /// <summary>
        /// LoadScrollBars looks up the template part by exactly this string, so the control
        /// template must use the same name.
        /// </summary>
        private const string MainScrollViewerName = "mainScollViewer";
        private const string ColumnHeaderScrollViewerName = "columnHeaderScrollViewer";
        private const string RowHeaderScrollViewerName = "rowHeaderScrollViewer";

        #endregion
        #region Fields

        private ScrollViewer _mainScrollViewer;
        private ScrollViewer _columnHeaderScrollViewer;
        private ScrollViewer _rowHeaderScrollViewer;
        /// <summary>
        /// Raised only while ColumnHeader_Click writes AllOutputsPreselected, so the change
        /// callback can tell a derived update from one made by a caller.
        /// </summary>
        private bool _changedFromClick;
        /// <summary>
        /// Becomes true once all three template parts are found and is never reset;
        /// ResizeScrollViewers does nothing until then.
        /// </summary>
        private bool _scrollBarsLoaded;
        

        #endregion
        #region Properties

        /// <summary>
        /// Exposed to derived classes; LoadScrollBars overwrites all three on every load and
        /// resize.
        /// </summary>
        protected ScrollViewer MainScrollViewer
        {
            get { return _mainScrollViewer; }
            set { _mainScrollViewer = value; }
        }
        protected ScrollViewer ColumnHeaderScrollViewer
        {
            get { return _columnHeaderScrollViewer; }
            set { _columnHeaderScrollViewer = value; }
        }
        protected ScrollViewer RowHeaderScrollViewer
        {
            get { return _rowHeaderScrollViewer; }
            set { _rowHeaderScrollViewer = value; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Registers every dependency property once per type and points the default style key at
        /// TieMatrix, so the theme style for this type supplies the template.
        /// </summary>
        static TieMatrix()
		{
            AllOutputsPreselectedProperty = DependencyProperty.Register("AllOutputsPreselected", typeof(bool), typeof(TieMatrix), new UIPropertyMetadata(false, OnAllOutputsPreselectedChanged));
            RowHighLightedProperty = DependencyProperty.Register("RowHighLighted", typeof(bool), typeof(TieMatrix), new PropertyMetadata(false));

            IsPresetModeProperty = DependencyProperty.Register("IsPresetMode", typeof(bool), typeof(TieMatrix), new UIPropertyMetadata(false, OnIsPresetModeChanged));

            CellMouseEnterProperty = DependencyProperty.Register("CellMouseEnter",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            CellClickProperty = DependencyProperty.Register("CellClick",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            CellMouseLeaveProperty = DependencyProperty.Register("CellMouseLeave",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            RowHeaderMouseEnterProperty = DependencyProperty.Register("RowHeaderMouseEnter",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            RowHeaderClickProperty = DependencyProperty.Register("RowHeaderClick",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            RowHeaderMouseLeaveProperty = DependencyProperty.Register("RowHeaderMouseLeave",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            ColumnHeaderMouseEnterProperty = DependencyProperty.Register("ColumnHeaderMouseEnter",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            ColumnHeaderClickProperty = DependencyProperty.Register("ColumnHeaderClick",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            ColumnHeaderMouseLeaveProperty = DependencyProperty.Register("ColumnHeaderMouseLeave",
                typeof(ICommand),
                typeof(TieMatrix), new PropertyMetadata(null));

            ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(ObservableCollection<IMatrixRowHeader>), typeof(TieMatrix), new UIPropertyMetadata(null, OnItemsSourceChanged));
            ColumnHeadersProperty = DependencyProperty.Register("ColumnHeaders", typeof(ObservableCollection<IMatrixColumnHeader>), typeof(TieMatrix), new PropertyMetadata(null));

            AllOutputsCaptionProperty = DependencyProperty.Register("AllOutputsCaption", typeof(string), typeof(TieMatrix), new PropertyMetadata(Properties.Resources.AllOutputs_Tooltip));
            SelectPresetsCaptionProperty = DependencyProperty.Register("SelectPresetsCaption", typeof(string), typeof(TieMatrix), new PropertyMetadata(Properties.Resources.SelectOutputsToIncludeInPreset_Tooltip));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TieMatrix), new FrameworkPropertyMetadata(typeof(TieMatrix)));
        }
        /// <summary>
        /// Assigns the hover and column-click commands that the template invokes with the hovered
        /// or clicked item as parameter; CellClick and RowHeaderClick stay null here and are public
        /// for a caller to set.
        /// </summary>
        public TieMatrix()
        {
            RowHighLighted = false;
            CellMouseEnter = new Command<ITieBox>()
            {
                Action = (p) => TieBox_MouseEnter(p)
            };

            CellMouseLeave = new Command<ITieBox>()
            {
                Action = (p) => TieBox_MouseLeave(p)
            };

            RowHeaderMouseEnter = new Command<IMatrixRowHeader>()
            {
                Action = (p) => RowHeader_MouseEnter(p)
            };

            RowHeaderMouseLeave = new Command<IMatrixRowHeader>()
            {
                Action = (p) => RowHeader_MouseLeave(p)
            };

            ColumnHeaderMouseEnter = new Command<IMatrixColumnHeader>()
            {
                Action = (p) => ColumnHeader_MouseEnter(p)
            };

            ColumnHeaderClick = new Command<IMatrixColumnHeader>()
            {
                Action = (p) => ColumnHeader_Click(p)
            };

            ColumnHeaderMouseLeave = new Command<IMatrixColumnHeader>()
            {
                Action = (p) => ColumnHeader_MouseLeave(p)
            };


            // The direct call runs the same steps as Loaded right away; if the template is not
            // applied yet, GetTemplateChild returns null and _scrollBarsLoaded stays false until
            // the Loaded event retries.
            this.Loaded += TieMatrix_Loaded;
            this.TieMatrix_Loaded(this, null);
        }

        #endregion
        #region Command Control Methods
        /// <summary>
        /// Column indexes are 1-based, so the column's tie box in each row sits at obj.Index - 1.
        /// Toggling a header enables or disables that whole column, then AllOutputsPreselected is
        /// recomputed as the AND of every header's Preselected; with no headers the result is true.
        /// </summary>
        private void ColumnHeader_Click(IMatrixColumnHeader obj)
        {
            obj.Preselected = !obj.Preselected;
            for (int x = 0; x < ItemsSource.Count; x++)
            {
                ItemsSource[x].Collection[obj.Index - 1].IsEnabled = obj.Preselected;
            }
            bool allOutputsPreselected = true;
            foreach (var item in ColumnHeaders)
            {
                allOutputsPreselected &= item.Preselected;
            }
            // The flag stops UpdateOutputPresets from acting on this write; e.g. with three
            // headers all preselected, unticking one makes the AND false, and without the flag the
            // callback would also clear the other two and disable every tie box.
            _changedFromClick = true;
            AllOutputsPreselected = allOutputsPreselected;
            _changedFromClick = false;
        }
        private void ColumnHeader_MouseLeave(IMatrixColumnHeader obj)
        {
            obj.IsHighLighted = false;
        }
        /// <summary>
        /// Column headers react to hover only in preset mode, the opposite of row headers and
        /// cells.
        /// </summary>
        private void ColumnHeader_MouseEnter(IMatrixColumnHeader obj)
        {
            if (IsPresetMode)
            {
                obj.IsHighLighted = true;
            }
        }

        /// <summary>
        /// Clears unconditionally, so highlights set outside preset mode are removed even if the
        /// mode changed while the pointer was over the header.
        /// </summary>
        private void RowHeader_MouseLeave(IMatrixRowHeader obj)
        {
            obj.IsHighLighted = false;
            foreach (var item in ColumnHeaders)
            {
                item.IsHighLighted = false;
            }
            RowHighLighted = false;
        }

        /// <summary>
        /// Outside preset mode, hovering a row header highlights that row and every column header
        /// at once.
        /// </summary>
        private void RowHeader_MouseEnter(IMatrixRowHeader obj)
        {
            if (!IsPresetMode)
            {
                obj.IsHighLighted = true;
                RowHighLighted = true;
                foreach (var item in ColumnHeaders)
                {
                    item.IsHighLighted = true;
                }
            }
        }

        /// <summary>
        /// RowIndex and ColumnIndex are 1-based; the leave handler clears both headers whatever the
        /// mode.
        /// </summary>
        private void TieBox_MouseLeave(ITieBox obj)
        {
            ItemsSource[obj.RowIndex - 1].IsHighLighted = false;
            ColumnHeaders[obj.ColumnIndex - 1].IsHighLighted = false;
        }

        private void TieBox_MouseEnter(ITieBox obj)
        {
            if (!IsPresetMode)
            {
                ItemsSource[obj.RowIndex - 1].IsHighLighted = true;
                ColumnHeaders[obj.ColumnIndex - 1].IsHighLighted = true;
            }
        }
        #endregion
        #region View Methods

        private void TieMatrix_Loaded(object sender, RoutedEventArgs e)
        {
            LoadScrollBars();
            ResizeScrollViewers();
        }

        /// <summary>
        /// Template parts are fetched again on each resize. The handler is removed before being
        /// added so repeated resizes keep a single ScrollChanged subscription.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            LoadScrollBars();
            MainScrollViewer.ScrollChanged -= MainScrollViewer_ScrollChanged;
            MainScrollViewer.ScrollChanged += MainScrollViewer_ScrollChanged;
            ResizeScrollViewers();
        }

        private void LoadScrollBars()
        {
            MainScrollViewer = GetTemplateChild(MainScrollViewerName) as ScrollViewer;
            ColumnHeaderScrollViewer = GetTemplateChild(ColumnHeaderScrollViewerName) as ScrollViewer;
            RowHeaderScrollViewer = GetTemplateChild(RowHeaderScrollViewerName) as ScrollViewer;

            if (MainScrollViewer != null && ColumnHeaderScrollViewer != null && RowHeaderScrollViewer != null)
            {
                _scrollBarsLoaded = true;
            }
        }

        /// <summary>
        /// Each viewer is capped by the space left after the header viewers. For example, with
        /// ActualWidth 500, a row header Width and ActualWidth of 100 and content wanting 600, the
        /// cap is 400, so controlWidth is 400 and the main viewer becomes 300 wide.
        /// </summary>
        private void ResizeScrollViewers()
        {
            if (_scrollBarsLoaded)
            {
                var mainScrollViewerChild = MainScrollViewer.Content as FrameworkElement;

                var controlsMaxWidth = this.ActualWidth - RowHeaderScrollViewer.Width;
                var controlsMaxHeight = this.ActualHeight - ColumnHeaderScrollViewer.Height;
                var controlWidth = mainScrollViewerChild.DesiredSize.Width < controlsMaxWidth ? mainScrollViewerChild.DesiredSize.Width : controlsMaxWidth;
                var controlHeight = mainScrollViewerChild.DesiredSize.Height < controlsMaxHeight ? mainScrollViewerChild.DesiredSize.Height : controlsMaxHeight;

                MainScrollViewer.Width = controlWidth - RowHeaderScrollViewer.ActualWidth;
                MainScrollViewer.Height = controlHeight - ColumnHeaderScrollViewer.ActualHeight;

                // The headers take the main viewer's viewport size rather than its full size, so
                // their visible area excludes the main viewer's scroll bars.
                ColumnHeaderScrollViewer.Width = MainScrollViewer.ViewportWidth;
                RowHeaderScrollViewer.Height = MainScrollViewer.ViewportHeight;
            }
        }

        /// <summary>
        /// Copies the main viewer's offsets to the headers so they stay aligned, then resizes
        /// because the viewport can change when scroll bars appear or disappear.
        /// </summary>
        private void MainScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ColumnHeaderScrollViewer.ScrollToHorizontalOffset(e.HorizontalOffset);
            RowHeaderScrollViewer.ScrollToVerticalOffset(e.VerticalOffset);
            ResizeScrollViewers();
        }
        #endregion
        #region Dependency Properties
        public static readonly DependencyProperty AllOutputsPreselectedProperty;
        public bool AllOutputsPreselected
        {
            get { return (bool)GetValue(AllOutputsPreselectedProperty); }
            set { SetValue(AllOutputsPreselectedProperty, value); }
        }

        /// <summary>
        /// Fires only when the stored value actually changes.
        /// </summary>
        private static void OnAllOutputsPreselectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TieMatrix).UpdateOutputPresets();
        }

        /// <summary>
        /// Pushes the new value to every column header and every tie box; a null collection is
        /// treated as empty.
        /// </summary>
        private void UpdateOutputPresets()
        {
            if (!_changedFromClick)
            {
                foreach (var columnHeader in ColumnHeaders ?? new ObservableCollection<IMatrixColumnHeader>())
                {
                    columnHeader.Preselected = AllOutputsPreselected;
                }
                foreach (var rowHeader in ItemsSource ?? new ObservableCollection<IMatrixRowHeader>())
                {
                    foreach (var tieBox in rowHeader.Collection)
                    {
                        tieBox.IsEnabled = AllOutputsPreselected;
                    }
                }
            }
        }

        /// <summary>
        /// Set true while a row header is hovered outside preset mode and false when it is left.
        /// </summary>
        private static readonly DependencyProperty RowHighLightedProperty;
        private bool RowHighLighted
        {
            get { return (bool)GetValue(RowHighLightedProperty); }
            set { SetValue(RowHighLightedProperty, value); }
        }





        public static readonly DependencyProperty IsPresetModeProperty;
        public bool IsPresetMode
        {
            get { return (bool)GetValue(IsPresetModeProperty); }
            set { SetValue(IsPresetModeProperty, value); }
        }


        /// <summary>
        /// Entering preset mode disables every tie box and leaving it enables them all; in both
        /// directions every column header loses its preselection.
        /// </summary>
        private static void OnIsPresetModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tieMatrix = d as TieMatrix;

            foreach (var rowHeader in tieMatrix.ItemsSource ?? new ObservableCollection<IMatrixRowHeader>())
            {
                foreach (var tieBox in rowHeader.Collection)
                {
                    tieBox.IsEnabled = !tieMatrix.IsPresetMode;
                }
            }

            foreach (var columnHeader in tieMatrix.ColumnHeaders ?? new ObservableCollection<IMatrixColumnHeader>())
            {
                columnHeader.Preselected = false;
            }
        }

        private static readonly DependencyProperty CellMouseEnterProperty;
        private ICommand CellMouseEnter
        {
            get { return (ICommand)GetValue(CellMouseEnterProperty); }
            set { SetValue(CellMouseEnterProperty, value); }
        }





        public static readonly DependencyProperty CellClickProperty;
        public ICommand CellClick
        {
            get { return (ICommand)GetValue(CellClickProperty); }
            set { SetValue(CellClickProperty, value); }
        }





        public static readonly DependencyProperty CellMouseLeaveProperty;
        private ICommand CellMouseLeave
        {
            get { return (ICommand)GetValue(CellMouseLeaveProperty); }
            set { SetValue(CellMouseLeaveProperty, value); }
        }

		





        private static readonly DependencyProperty RowHeaderMouseEnterProperty;
        private ICommand RowHeaderMouseEnter
        {
            get { return (ICommand)GetValue(RowHeaderMouseEnterProperty); }
            set { SetValue(RowHeaderMouseEnterProperty, value); }
        }





        public static readonly DependencyProperty RowHeaderClickProperty;
        public ICommand RowHeaderClick
        {
            get { return (ICommand)GetValue(RowHeaderClickProperty); }
            set { SetValue(RowHeaderClickProperty, value); }
        }





        private static readonly DependencyProperty RowHeaderMouseLeaveProperty;
        private ICommand RowHeaderMouseLeave
        {
            get { return (ICommand)GetValue(RowHeaderMouseLeaveProperty); }
            set { SetValue(RowHeaderMouseLeaveProperty, value); }
        }

		






        private static readonly DependencyProperty ColumnHeaderMouseEnterProperty;
        private ICommand ColumnHeaderMouseEnter
        {
            get { return (ICommand)GetValue(ColumnHeaderMouseEnterProperty); }
            set { SetValue(ColumnHeaderMouseEnterProperty, value); }
        }

		




        private static readonly DependencyProperty ColumnHeaderClickProperty;
        private ICommand ColumnHeaderClick
        {
            get { return (ICommand)GetValue(ColumnHeaderClickProperty); }
            set { SetValue(ColumnHeaderClickProperty, value); }
        }
        


        private static readonly DependencyProperty ColumnHeaderMouseLeaveProperty;
        private ICommand ColumnHeaderMouseLeave
        {
            get { return (ICommand)GetValue(ColumnHeaderMouseLeaveProperty); }
            set { SetValue(ColumnHeaderMouseLeaveProperty, value); }
        }
        
        


        public static readonly DependencyProperty ItemsSourceProperty;
        public ObservableCollection<IMatrixRowHeader> ItemsSource
        {
            get { return (ObservableCollection<IMatrixRowHeader>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// New rows change the content's desired size, so the viewers are resized; this does
        /// nothing before the template parts are loaded.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TieMatrix).ResizeScrollViewers();
        }


        public static readonly DependencyProperty ColumnHeadersProperty;
        public ObservableCollection<IMatrixColumnHeader> ColumnHeaders
        {
            get { return (ObservableCollection<IMatrixColumnHeader>)GetValue(ColumnHeadersProperty); }
            set { SetValue(ColumnHeadersProperty, value); }
        }




        /// <summary>
        /// Defaults to a localized resource string and its setter is private, so outside code reads
        /// the default unless it calls SetValue directly.
        /// </summary>
        public static readonly DependencyProperty AllOutputsCaptionProperty;
        public string AllOutputsCaption
        {
            get { return (string)GetValue(AllOutputsCaptionProperty); }
            private set { SetValue(AllOutputsCaptionProperty, value); }
        }







        public static readonly DependencyProperty SelectPresetsCaptionProperty;
        public string SelectPresetsCaption
        {
            get { return (string)GetValue(SelectPresetsCaptionProperty); }
            private set { SetValue(SelectPresetsCaptionProperty, value); }
        }
        #endregion

        /// <summary>
        /// Adapts a typed delegate to ICommand. CanExecute is always true, so CanExecuteChanged is
        /// never raised.
        /// </summary>
        private class Command<T> : ICommand where T : class
        {
            public Action<T> Action { get; set; }
            public event EventHandler CanExecuteChanged;
            public bool CanExecute(object parameter)
            {
                return true;
            }
            public void Execute(object parameter)
            {
                // The parameter is cast with as, so one of another type reaches Action as null.
                Action(parameter as T);
            }
        }
    }
}
