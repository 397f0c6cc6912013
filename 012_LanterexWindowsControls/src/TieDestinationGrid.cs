/*
 * Turns a grid into a drop target that records which source feeds it, and draws lines for those
 * routes in a shared panel. A drop stores the dropped TieSourceGrid's SourceID in VideoSource,
 * AudioSource or both, according to ConnectionMode, and then raises TieDrop. On Loaded, five Line
 * shapes are added to the panel returned by GetRoot. The source IDs are then resolved to controls
 * by a recursive tree search. On every LayoutUpdated the line endpoints are recomputed, so the
 * lines follow both ends. Visibility and geometry updates do nothing until Loaded has created the
 * lines, because both return early while the lines are null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Lanterex.Windows.Controls.Helpers;

namespace Lanterex.Windows.Controls
{
    public class TieDestinationGrid : TieGrid
    {
        /// <summary>
        /// Bubbles with plain RoutedEventArgs and no route data. It is raised only after
        /// VideoSource and AudioSource have been assigned, so handlers can read the new values from
        /// this grid.
        /// </summary>
        public static readonly RoutedEvent TieDropEvent = EventManager.RegisterRoutedEvent("TieDrop", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TieDestinationGrid));
        public event RoutedEventHandler TieDrop
        {
            add { AddHandler(TieDropEvent, value); }
            remove { RemoveHandler(TieDropEvent, value); }
        }
        /// <summary>
        /// Shared by both unselected lines. It is read only when those lines are created in Loaded,
        /// and nothing copies later changes onto lines that already exist.
        /// </summary>
        public static readonly DependencyProperty UnselectedLineStyleProperty =
            DependencyProperty.Register("UnselectedLineStyle", typeof(Style), typeof(TieDestinationGrid), new FrameworkPropertyMetadata(new Style(), FrameworkPropertyMetadataOptions.AffectsRender));
        public Style UnselectedLineStyle
        {
            get
            {
                return (Style)GetValue(UnselectedLineStyleProperty);
            }
            set
            {
                SetValue(UnselectedLineStyleProperty, value);
            }
        }

        public static readonly DependencyProperty VideoLineStyleProperty =
            DependencyProperty.Register("VideoLineStyle", typeof(Style), typeof(TieDestinationGrid), new FrameworkPropertyMetadata(new Style(), FrameworkPropertyMetadataOptions.AffectsRender));
          
        /// <summary>
        /// Bindings, styles and XAML set the dependency property directly and bypass this wrapper.
        /// So the copy onto the existing line happens only for assignments made in code through
        /// this property.
        /// </summary>
        public Style VideoLineStyle
        {
            get
            {
                return (Style)GetValue(VideoLineStyleProperty);
            }
            set
            {
                SetValue(VideoLineStyleProperty, value);
                if (_VideoLine != null)
                {
                    _VideoLine.Style = value;
                }
            }
        }
        public static readonly DependencyProperty AudioLineStyleProperty =
            DependencyProperty.Register("AudioLineStyle", typeof(Style), typeof(TieDestinationGrid), new FrameworkPropertyMetadata(new Style(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Shown in place of the matching selected line when the selected flag is false.
        /// _VideoUnselectedLine also stands in for the AV line when both sides share one source.
        /// </summary>
        private Line _VideoUnselectedLine { get; set; }
        private Line _AudioUnselectedLine { get; set; }
        
        private Line _VideoLine { get; set; }
        private Line _AudioLine { get; set; }
        /// <summary>
        /// Shown when video and audio name the same source. Its endpoints are taken from
        /// VideoSourceControl.
        /// </summary>
        private Line _AVLine { get; set; }
        
        public Style AudioLineStyle
        {
            get
            {
                return (Style)GetValue(AudioLineStyleProperty);
            }
            set
            {
                SetValue(AudioLineStyleProperty, value);
                if (_AudioLine != null)
                {
                    _AudioLine.Style = value;
                }
            }
        }

        public static readonly DependencyProperty AVLineStyleProperty =
            DependencyProperty.Register("AVLineStyle", typeof(Style), typeof(TieDestinationGrid), new FrameworkPropertyMetadata(new Style(), FrameworkPropertyMetadataOptions.AffectsRender));

        public Style AVLineStyle
        {
            get
            {
                return (Style)GetValue(AVLineStyleProperty);
            }
            set
            {
                SetValue(AVLineStyleProperty, value);
                if (_AVLine != null)
                {
                    _AVLine.Style = value;
                }
            }
        }

        public static readonly DependencyProperty DestinationIDProperty =
            DependencyProperty.Register("DestinationID", typeof(string), typeof(TieDestinationGrid), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public string DestinationID
        {
            get
            {
                return (string)GetValue(DestinationIDProperty);
            }
            set
            {
                SetValue(DestinationIDProperty, value);
            }
        }



        /// <summary>
        /// Defaults to true. A change runs InitializeSources, which redoes the source lookup, line
        /// visibility and geometry.
        /// </summary>
        public static readonly DependencyProperty VideoSourceSelectedProperty =
            DependencyProperty.Register("VideoSourceSelected", typeof(bool), typeof(TieDestinationGrid), 
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(VideoChangedCallBack)));

        public bool VideoSourceSelected
        {
            get
            {
                return (bool)GetValue(VideoSourceSelectedProperty);
            }
            set
            {
                SetValue(VideoSourceSelectedProperty, value);
            }
        }

        /// <summary>
        /// Uses the same callback as the video flag, so changing it also re-runs the full
        /// initialization. The flag counts only when audio has its own source.
        /// </summary>
        public static readonly DependencyProperty AudioSourceSelectedProperty =
           DependencyProperty.Register("AudioSourceSelected", typeof(bool), typeof(TieDestinationGrid), 
           new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(VideoChangedCallBack)));
        
        public bool AudioSourceSelected
        {
            get
            {
                return (bool)GetValue(AudioSourceSelectedProperty);
            }
            set
            {
                SetValue(AudioSourceSelectedProperty, value);
            }
        }
        /// <summary>
        /// Holds a SourceID. Null or empty yields no control to connect to, but only null counts as
        /// no source when visibility is chosen.
        /// </summary>
        public static readonly DependencyProperty VideoSourceProperty =
            DependencyProperty.Register("VideoSource", typeof(string), typeof(TieDestinationGrid),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(VideoChangedCallBack)));

        public string VideoSource
        {
            get
            {
                return (string)GetValue(VideoSourceProperty);
            }
            set
            {
                SetValue(VideoSourceProperty, value);
            }
        }


         public static readonly DependencyProperty AudioSourceProperty =
            DependencyProperty.Register("AudioSource", typeof(string), typeof(TieDestinationGrid),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(VideoChangedCallBack)));

        public string AudioSource
        {
            get
            {
                return (string)GetValue(AudioSourceProperty);
            }
            set
            {
                SetValue(AudioSourceProperty, value);
            }
        }

        /// <summary>
        /// Decides how a drop is applied. Its callback refreshes visibility only and does not look
        /// up sources again.
        /// </summary>
        public static readonly DependencyProperty ConnectionModeProperty =
            DependencyProperty.Register("ConnectionMode", typeof(ConnectionModeOption), typeof(TieDestinationGrid),
            new FrameworkPropertyMetadata(ConnectionModeOption.AV, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(ConnectionModeCallBack)));

        public ConnectionModeOption ConnectionMode
        {
            get
            {
                return (ConnectionModeOption)GetValue(ConnectionModeProperty);
            }
            set
            {
                SetValue(ConnectionModeProperty, value);
                NotifyPropertyChanged("ConnectionMode");
            }
        }

        /// <summary>
        /// Set in Loaded from GetRoot. The lines are children of this panel and all their
        /// coordinates are relative to it.
        /// </summary>
        protected Panel ParentPanel { get; set; }
        /// <summary>
        /// Resolved by InitializeSources. Null when the ID is empty or no matching TieSourceGrid is
        /// found, and then MakeConnection leaves that line's coordinates unchanged.
        /// </summary>
        protected TieGrid VideoSourceControl { get; set; }
        protected TieGrid AudioSourceControl { get; set; }

        private static void ConnectionModeCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            UpdateLineConnectionMode(d as TieDestinationGrid);
        }

        private static void VideoChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            InitializeSources(d as TieDestinationGrid);
        }

        /// <summary>
        /// AllowDrop must be true for DragEnter and Drop to be raised on this element.
        /// </summary>
        public TieDestinationGrid()
        {
            AllowDrop = true;

            Loaded += new RoutedEventHandler(TieGrid_Loaded);
            LayoutUpdated += new EventHandler(TieDestinationGrid_LayoutUpdated);
            DragEnter += new DragEventHandler(TieDestinationGrid_DragEnter);
            Drop += new DragEventHandler(TieDestinationGrid_Drop);
        }

        private void RaiseTieDropEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(TieDropEvent);
            RaiseEvent(args);
        }

        private void TieDestinationGrid_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires after any layout pass, not only for this element, so the lines
            // are repositioned when either end moves.
            if (!DesignerPropertiesHelper.IsInDesignModeStatic)
            {
                MakeAllConnections(this);
            }
        }

        private void TieDestinationGrid_Drop(object sender, DragEventArgs e)
        {
            // The payload under "Source" is the TieSourceGrid control itself, placed there by its
            // mouse-down handler.
            if (e.Data.GetDataPresent("Source"))
            {
                TieSourceGrid tieSourceGrid = e.Data.GetData("Source") as TieSourceGrid;

                switch (ConnectionMode)
                {
                    // Clearing the audio side makes the two IDs differ. For example, dropping "S1"
                    // gives VideoSource "S1" and AudioSource null, which shows only a video line.
                    // Each assignment fires VideoChangedCallBack, which resolves the sources
                    // before TieDrop is raised.
                    case ConnectionModeOption.Video:
                        VideoSource = tieSourceGrid.SourceID;
                        AudioSource = null;
                        RaiseTieDropEvent();
                        break;

                    case ConnectionModeOption.Audio:
                        AudioSource = tieSourceGrid.SourceID;
                        VideoSource = null;
                        RaiseTieDropEvent();
                        break;

                    // Both sides get the same ID, so UpdateLineConnectionMode takes its
                    // same-source branch and shows the single AV line instead of two separate
                    // lines.
                    case ConnectionModeOption.AV:
                        VideoSource = tieSourceGrid.SourceID;
                        AudioSource = tieSourceGrid.SourceID;
                        RaiseTieDropEvent();
                        break;
                }
                // Runs after both properties are set, so visibility reflects the final pair rather
                // than the intermediate state seen by the first callback.
                UpdateLineConnectionMode(this);
            }
        }

        

        private void TieDestinationGrid_DragEnter(object sender, DragEventArgs e)
        {
            bool t = e.Data.GetDataPresent("Source");
           
            // The drop effect is cleared when no "Source" payload is present, or when the event
            // was raised by this grid itself rather than bubbled up from a child.
            if (!e.Data.GetDataPresent("Source") || sender == e.Source )
            {
                 e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Loaded can fire more than once, for example when the element is re-added to the tree.
        /// The null checks keep the lines from being added to the panel again, although ParentPanel
        /// is re-read each time.
        /// </summary>
        private void TieGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerPropertiesHelper.IsInDesignModeStatic)  // do not show in designer
            {
                ParentPanel = GetRoot(this);

                if (_VideoLine == null)
                {
                    _VideoLine = new Line { Style = VideoLineStyle };
                    _VideoUnselectedLine = new Line { Style = UnselectedLineStyle };
                    ParentPanel.Children.Add(_VideoLine);
                    ParentPanel.Children.Add(_VideoUnselectedLine);
                }
                if (_AudioLine == null)
                {
                    _AudioLine = new Line { Style = AudioLineStyle };
                    _AudioUnselectedLine = new Line { Style = UnselectedLineStyle };
                    ParentPanel.Children.Add(_AudioLine);
                    ParentPanel.Children.Add(_AudioUnselectedLine);
                }
                if ( _AVLine == null)
                {
                    // _AVLine is created last, which is why UpdateLineConnectionMode can use it
                    // alone to tell whether all lines exist.
                    _AVLine = new Line { Style = AVLineStyle };
                    ParentPanel.Children.Add(_AVLine);
                }

                // Visibility is set before InitializeSources so that lines start correctly hidden
                // or shown even if no source control is found yet.
                UpdateLineConnectionMode(this);

                InitializeSources(this);
            }
        }

       
        /// <summary>
        /// Chooses which of the five lines are visible from the two source IDs and the two selected
        /// flags. Before Loaded it does nothing.
        /// </summary>
        private static void UpdateLineConnectionMode(TieDestinationGrid tieDestinationGrid)
        {
            if (tieDestinationGrid._AVLine == null)
            {
                return;
            }

            // Two nulls compare equal and fall here, and so do two empty strings. With the default
            // "" on both sides and VideoSourceSelected true, _AVLine becomes visible even though
            // no source control exists to position it.
            if (tieDestinationGrid.VideoSource == tieDestinationGrid.AudioSource) // same source for audio and video
            {
                // Inside this branch the values are equal, so one null means both are null and
                // every line ends up hidden.
                if (tieDestinationGrid.VideoSource == null || tieDestinationGrid.AudioSource == null)
                {
                    tieDestinationGrid._AVLine.Visibility = Visibility.Hidden;
                    tieDestinationGrid._VideoUnselectedLine.Visibility = Visibility.Hidden;
                }
                else if (tieDestinationGrid.VideoSourceSelected == true)
                {
                    tieDestinationGrid._AVLine.Visibility = Visibility.Visible;
                    tieDestinationGrid._VideoUnselectedLine.Visibility = Visibility.Hidden;
                }
                else
                {
                    tieDestinationGrid._AVLine.Visibility = Visibility.Hidden;
                    tieDestinationGrid._VideoUnselectedLine.Visibility = Visibility.Visible;
                }
                // video and audio gone
                tieDestinationGrid._VideoLine.Visibility = Visibility.Hidden;
                tieDestinationGrid._AudioLine.Visibility = Visibility.Hidden;
                tieDestinationGrid._AudioUnselectedLine.Visibility = Visibility.Hidden;
            }
            else // separate sources for video and audio
            {
                // With separate sources the video pair and the audio pair are decided
                // independently. Each shows its selected line, its unselected line, or neither
                // when its ID is null.
                tieDestinationGrid._AVLine.Visibility = Visibility.Hidden;

                if (tieDestinationGrid.VideoSource != null)
                    if (tieDestinationGrid.VideoSourceSelected == true)
                    {
                        tieDestinationGrid._VideoLine.Visibility = Visibility.Visible;
                        tieDestinationGrid._VideoUnselectedLine.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        tieDestinationGrid._VideoLine.Visibility = Visibility.Hidden;
                        tieDestinationGrid._VideoUnselectedLine.Visibility = Visibility.Visible;
                    }
                else
                {
                    tieDestinationGrid._VideoLine.Visibility = Visibility.Hidden;
                    tieDestinationGrid._VideoUnselectedLine.Visibility = Visibility.Hidden;
                }

                if (tieDestinationGrid.AudioSource != null)
                {
                    if (tieDestinationGrid.AudioSourceSelected == true)
                    {
                        tieDestinationGrid._AudioLine.Visibility = Visibility.Visible;
                        tieDestinationGrid._AudioUnselectedLine.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        tieDestinationGrid._AudioLine.Visibility = Visibility.Hidden;
                        tieDestinationGrid._AudioUnselectedLine.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    tieDestinationGrid._AudioLine.Visibility = Visibility.Hidden;
                    tieDestinationGrid._AudioUnselectedLine.Visibility = Visibility.Hidden;
                }
                
            }
        }
        private static void InitializeSources(TieDestinationGrid tieDestinationGrid)
        {
            // needs to be in initialize because the Source might be assigned to the object before it is in the Visual Tree
            // (as happens when it is declared in XAML)

            Panel root = GetRoot(tieDestinationGrid);
            // GetRoot returns null before the control is placed in a tree, in which case nothing
            // is resolved yet. Loaded calls this again later.
            if (root == null)
            {
                return;
            }  

            if (string.IsNullOrEmpty(tieDestinationGrid.VideoSource))
            {
                tieDestinationGrid.VideoSourceControl = null;
            }
            else
            {
                // An ID that matches no TieSourceGrid gives null here, so that route simply draws
                // nothing new.
                tieDestinationGrid.VideoSourceControl = FindSource(root, tieDestinationGrid.VideoSource);
            }

            if (string.IsNullOrEmpty(tieDestinationGrid.AudioSource))
            {
                tieDestinationGrid.AudioSourceControl = null;
            }
            else
            {
                tieDestinationGrid.AudioSourceControl = FindSource(root, tieDestinationGrid.AudioSource);
            }

            UpdateLineConnectionMode(tieDestinationGrid);
            // Geometry is computed immediately so new routes appear without waiting for the next
            // layout pass.
            MakeAllConnections(tieDestinationGrid);
        }

        /// <summary>
        /// Positions all five lines whatever their visibility, so a hidden line is already placed
        /// when it is shown. The AV line and the unselected video line share VideoSourceControl,
        /// and every offset is 0, so lines for the same route lie exactly on top of each other.
        /// </summary>
        private static void MakeAllConnections(TieDestinationGrid tieDestinationGrid)
        {
            if (tieDestinationGrid == null ||  tieDestinationGrid._VideoLine == null)
            {
                return;
            }
            
            MakeConnection(tieDestinationGrid, tieDestinationGrid.VideoSourceControl, tieDestinationGrid._VideoLine,  0);
            MakeConnection(tieDestinationGrid, tieDestinationGrid.AudioSourceControl, tieDestinationGrid._AudioLine,  0);
            MakeConnection(tieDestinationGrid, tieDestinationGrid.VideoSourceControl, tieDestinationGrid._AVLine,  0);

            // the unselected lines
            MakeConnection(tieDestinationGrid, tieDestinationGrid.VideoSourceControl, tieDestinationGrid._VideoUnselectedLine,  0);
            MakeConnection(tieDestinationGrid, tieDestinationGrid.AudioSourceControl, tieDestinationGrid._AudioUnselectedLine,  0);
        }           


        /// <summary>
        /// Sets the endpoints of one line between sourceControl and the destination, in ParentPanel
        /// coordinates. It returns without change until Loaded has set ParentPanel and both ends
        /// sit at least two levels deep in the visual tree.
        /// </summary>
        private static void MakeConnection(TieDestinationGrid tieDestinationGrid, TieGrid sourceControl, Line line, int offset)
        {
            if (sourceControl == null || tieDestinationGrid.ParentPanel == null)
            {
                return;
            }

            DependencyObject sourceParent = VisualTreeHelper.GetParent(sourceControl);
            if (sourceParent == null || VisualTreeHelper.GetParent(sourceParent) == null) // if this child has no grandparent yet, return
            {
                return; // since there is no parent, transformoperations below would fail
            }

            // ensure that the destination is at least two levels deep so that the line still has a valid parent 
            DependencyObject sourceGrandParent = VisualTreeHelper.GetParent(tieDestinationGrid);
            if (sourceGrandParent == null || VisualTreeHelper.GetParent(sourceGrandParent) == null) 
            {
                return; // since there is no parent, transformoperations below would fail
            }


            // Transforming the origin (0,0) gives each control's top-left corner in the panel's
            // coordinate space.
            Point sourceControlLocation = sourceControl.TransformToVisual(tieDestinationGrid.ParentPanel).Transform(new Point(0, 0));
            Point destinationControlLocation = tieDestinationGrid.TransformToVisual(tieDestinationGrid.ParentPanel).Transform(new Point(0, 0));

            // The line runs from the right edge of the left-hand control to the left edge of the
            // other, at each control's vertical centre. For example, a source at (10,40) sized
            // 100x20 and a destination at (300,80) with height 30 give X1=110, Y1=50, X2=300 and
            // Y2=95. Equal X values take the else branch.
            if (sourceControlLocation.X < destinationControlLocation.X)
            {
                line.X1 = sourceControlLocation.X + sourceControl.ActualWidth;
                line.Y1 = sourceControlLocation.Y + offset + sourceControl.ActualHeight / 2;

                line.X2 = destinationControlLocation.X;
                line.Y2 = destinationControlLocation.Y + offset + tieDestinationGrid.ActualHeight / 2;
            }
            else
            {
                line.X1 = destinationControlLocation.X + tieDestinationGrid.ActualWidth;
                line.Y1 = destinationControlLocation.Y + offset + tieDestinationGrid.ActualHeight / 2;

                line.X2 = sourceControlLocation.X;
                line.Y2 = sourceControlLocation.Y + offset + sourceControl.ActualHeight / 2;
            }
            // The exact type test matches only Grid itself and not subclasses of it. Spanning
            // every defined row and column makes the line's layout slot cover the whole grid
            // rather than just the first cell.
            if (tieDestinationGrid.ParentPanel.GetType() == typeof(Grid))
            {
                if (((Grid)tieDestinationGrid.ParentPanel).ColumnDefinitions.Count > 0)
                {
                    line.SetValue(Grid.ColumnSpanProperty, ((Grid)tieDestinationGrid.ParentPanel).ColumnDefinitions.Count);
                }
                if (((Grid)tieDestinationGrid.ParentPanel).RowDefinitions.Count > 0)
                {
                    line.SetValue(Grid.RowSpanProperty, ((Grid)tieDestinationGrid.ParentPanel).RowDefinitions.Count);
                }
            }      
        }

        /// <summary>
        /// Returns the first TieSourceGrid whose SourceID equals sourceName. It checks the panel
        /// itself, then its direct children, and only then searches each child in depth. With
        /// duplicate IDs, a shallower match wins over a deeper one, and an earlier child wins among
        /// equals.
        /// </summary>
        private static TieSourceGrid FindSource(Panel panel, string sourceName)
        {
            TieSourceGrid tieSourceGrid = null;
            if (panel is TieSourceGrid)
            {
                if (((TieSourceGrid)panel).SourceID == sourceName)
                {
                    return panel as TieSourceGrid;
                }
            }
            foreach (object childOfPanel in panel.Children)
            {
                if (childOfPanel is TieSourceGrid)
                {
                    if (((TieSourceGrid)childOfPanel).SourceID == sourceName)
                    {
                        return childOfPanel as TieSourceGrid;
                    }
                }
            }

            foreach (object childOfPanel in panel.Children)
            {
                tieSourceGrid = FindSourceInObject(childOfPanel, sourceName);
                if (tieSourceGrid != null)
                {
                    return tieSourceGrid;
                }
            }
            return null;
        }
        /// <summary>
        /// Descends through panels, decorators whose child is a panel or items host, and items and
        /// content hosts. Items and content hosts are walked by their visual children, which exist
        /// only once templates are applied, so an early lookup can return null. A source nested
        /// under any other element type is never found.
        /// </summary>
        private static TieSourceGrid FindSourceInObject(object element, string sourceName)
        {
            TieSourceGrid tieSourceGrid = null;
            if (element is Panel)
            {
                tieSourceGrid = FindSource((Panel)element, sourceName);
                if (tieSourceGrid != null)
                {
                    return tieSourceGrid;
                }
            }
            else if (element is Decorator)
            {
                if (((Decorator)element).Child != null &&
                    ((Decorator)element).Child is Panel)
                {
                    tieSourceGrid = FindSource((Panel)((Decorator)element).Child, sourceName);
                    if (tieSourceGrid != null)
                    {
                        return tieSourceGrid;
                    }
                }
                else if (((Decorator)element).Child is ItemsPresenter || ((Decorator)element).Child is ItemsControl)
                {
                    tieSourceGrid = FindSourceInObject(((Decorator)element).Child, sourceName);
                    if (tieSourceGrid != null)
                    {
                        return tieSourceGrid;
                    }
                }
            }
            else if (element is ItemsControl || element is ItemsPresenter || element is ContentPresenter || element is ContentControl)
            {
                for (int childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount((DependencyObject)element); childIndex++)
                {
                    tieSourceGrid = FindSourceInObject(VisualTreeHelper.GetChild((DependencyObject)element, childIndex), sourceName);
                    if (tieSourceGrid != null)
                    {
                        return tieSourceGrid;
                    }
                }
            }
            return null;
        }
    }

    public class TieDropEventArgs : EventArgs
    {
        string Source { get; set; }
        public TieDropEventArgs(string source)
        {
            Source = source;
        }
    }
}
