/*
 * Lays out a video wall canvas made from a Rows × Columns grid of displays with mullion gaps,
 * scaling it to fit the space the control is arranged into. On each arrange pass the bounds come
 * from the Calculator, a scale is chosen (best fit or the current AppliedScale), and that scale is
 * pushed to the WindowPanel, the scaled grid cell size, the screen panel size and the container
 * size. Arrange does nothing until OnApplyTemplate has found the template parts and set
 * IsTemplateApplies. Separately, the preview mouse handlers record where a press started and mark
 * the release as handled when the pointer moved far enough to count as a drag.
 */
using Lanterex.Windows.Controls.QuantumCanvas;
using Lanterex.Windows.Controls.QuantumCanvas.ControlHelperLib;
using Lanterex.Windows.Controls.ScreenControl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lanterex.Windows.Controls.CanvasControl
{
    /// <summary>
    /// List box whose template must supply these named parts; OnApplyTemplate throws if
    /// Part_Expander, the WindowPanel inside it or Part_Scroller is missing. It also raises
    /// PropertyChanged for WindowPanel, which is a plain property rather than a dependency
    /// property.
    /// </summary>
    [TemplatePart(Name = "Part_ScreenPanel", Type = typeof(ScreenPanel))]
    [TemplatePart(Name = "Part_Expander", Type = typeof(Grid))]
    [TemplatePart(Name = "Part_Scroller", Type = typeof(ScrollViewer))]
    public class CanvasConfigurator : ListBox, INotifyPropertyChanged
    {
        /// <summary>
        /// Used as the default grid cell width and height, and added once to each scaled container
        /// dimension in SetCanvasContainerSize.
        /// </summary>
        private const int Default_Margin = 20;

        /// <summary>
        /// Resolved in OnApplyTemplate and searched for the WindowPanel; not used after that.
        /// </summary>
        private Grid Part_Expander;
        public ScrollViewer Part_Scroller { get; private set; }

        /// <summary>
        /// Backing field for WindowPanel, so the setter can raise PropertyChanged for bindings.
        /// </summary>
        private WindowPanel _windowPanel;

        public WindowPanel WindowPanel { get => _windowPanel; 
            private set { _windowPanel = value; NotifyPropertyChanged("WindowPanel"); }
        }

        /// <summary>
        /// Stays false until every template part is found; ArrangeOverride returns the base size
        /// untouched while it is false, so no scaling happens before the template exists.
        /// </summary>
        public bool IsTemplateApplies { get; private set; }

         private const int THRESHOLD_FOR_DIFFERENT_SOURCES = 2;
        /// <summary>
        /// Multiplier on the system drag distance used when press and release land on the same
        /// element, making a drag on one element need to move three times the system distance.
        /// </summary>
        private const int THRESHOLD_FOR_SAME_SOURCES = 3;

        /// <summary>
        /// for scrollviewer singleclickdrag support srcbased on where the mouse is down
        /// refer this answer
        /// http://stackoverflow.com/questions/1535731/what-suppresses-mouseup-after-a-successful-drag-and-drop-in-wpf?rq=1
        /// </summary>
        private object _previewMouseSource;
        /// <summary>
        /// Position of the last press relative to this control, compared with the release position
        /// to measure how far the pointer moved.
        /// </summary>
        private Point _lastClickedOnPoint;

        #region DependencyProperties

        /// <summary>
        /// Workspace whose size, times AppliedScale plus Default_Margin, becomes the canvas
        /// container size.
        /// </summary>
        public static readonly DependencyProperty CanvasWorkspaceRectProperty =
            DependencyProperty.Register("CanvasWorkspaceRect", typeof(Rect), typeof(CanvasConfigurator), 
                new FrameworkPropertyMetadata(Rect.Empty, FrameworkPropertyMetadataOptions.AffectsArrange));

        public Rect CanvasWorkspaceRect
        {
            get { return (Rect)GetValue(CanvasWorkspaceRectProperty); }
            set { SetValue(CanvasWorkspaceRectProperty, value); }
        }

        /// <summary>
        /// When true, every arrange pass recomputes AppliedScale to fit; when false, whatever
        /// AppliedScale already holds is kept.
        /// </summary>
        public static readonly DependencyProperty UseBestFitProperty =
            DependencyProperty.Register("UseBestFit", typeof(bool), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsArrange));

        public bool UseBestFit
        {
            get { return (bool)GetValue(UseBestFitProperty); }
            set { SetValue(UseBestFitProperty, value); }
        }

        /// <summary>
        /// This property gets or sets the resolution of each display panel in canvas
        /// The Width property should be equal to the maximum source resolution width in horizontal direction
        /// The Height property should be equal to the maximum source resolution height in vertical direction
        /// </summary>
        public static readonly DependencyProperty DisplayResolutionProperty =
            DependencyProperty.Register("DisplayResolution", typeof(Size), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(new Size(1d, 1d), FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Size DisplayResolution
        {
            get { return (Size)GetValue(DisplayResolutionProperty); }
            set { SetValue(DisplayResolutionProperty, value); }
        }

        /// <summary>
        /// Output written by ArrangeOverride (boundary size times scale); it has no layout flags,
        /// so writing it during arrange does not itself request layout.
        /// </summary>
        public static readonly DependencyProperty ScreenPanelHeightProperty =
            DependencyProperty.Register("ScreenPanelHeight", typeof(double), typeof(CanvasConfigurator),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty ScreenPanelWidthProperty =
            DependencyProperty.Register("ScreenPanelWidth", typeof(double), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(0.0));

        public double ScreenPanelHeight
        {
            get { return (double)GetValue(ScreenPanelHeightProperty); }
            set { SetValue(ScreenPanelHeightProperty, value); }
        }

        public double ScreenPanelWidth
        {
            get { return (double)GetValue(ScreenPanelWidthProperty); }
            set { SetValue(ScreenPanelWidthProperty, value); }
        }

        /// <summary>
        /// Output written by ArrangeOverride from CanvasWorkspaceRect and AppliedScale.
        /// </summary>
        public static readonly DependencyProperty CanvasCointainerHeightProperty =
            DependencyProperty.Register("CanvasCointainerHeight", typeof(double), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty CanvasCointainerWidthProperty =
            DependencyProperty.Register("CanvasCointainerWidth", typeof(double), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public double CanvasCointainerHeight
        {
            get { return (double)GetValue(CanvasCointainerHeightProperty); }
            set { SetValue(CanvasCointainerHeightProperty, value); }
        }

        public double CanvasCointainerWidth
        {
            get { return (double)GetValue(CanvasCointainerWidthProperty); }
            set { SetValue(CanvasCointainerWidthProperty, value); }
        }

        /// <summary>
        /// Mullion widths handed to the Calculator as a Mullion together with rows, columns and
        /// DisplayResolution to get the canvas bounds.
        /// </summary>
        public static readonly DependencyProperty HorizontalMullionProperty =
            DependencyProperty.Register("HorizontalMullion", typeof(int), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty VerticalMullionProperty =
            DependencyProperty.Register("VerticalMullion", typeof(int), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsArrange));

        public int HorizontalMullion
        {
            get { return (int)GetValue(HorizontalMullionProperty); }
            set { SetValue(HorizontalMullionProperty, value); }
        }

        public int VerticalMullion
        {
            get { return (int)GetValue(VerticalMullionProperty); }
            set { SetValue(VerticalMullionProperty, value); }
        }

        /// <summary>
        /// Zero in either Columns or Rows makes ArrangeOverride skip all scaling and sizing.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(int), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange));

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public static readonly DependencyProperty RowsProperty =
            DependencyProperty.Register("Rows", typeof(int), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange));

        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        /// <summary>
        /// The default CanvasCalculator is created once for the metadata, so every control that
        /// does not set Calculator shares that one instance.
        /// </summary>
        public static readonly DependencyProperty CalculatorProperty =
            DependencyProperty.Register("Calculator", typeof(QuantumCanvas.Interfaces.ICanvasCalculator), typeof(CanvasConfigurator),
                new PropertyMetadata(new CanvasCalculator()));

        internal QuantumCanvas.Interfaces.ICanvasCalculator Calculator
        {
            get { return (QuantumCanvas.Interfaces.ICanvasCalculator)GetValue(CalculatorProperty); }
            set { SetValue(CalculatorProperty, value); }
        }

        public static readonly DependencyProperty ScreensProperty =
            DependencyProperty.Register("Screens", typeof(IEnumerable), typeof(CanvasConfigurator),
                new PropertyMetadata(null));

        public IEnumerable Screens
        {
            get { return (IEnumerable)GetValue(ScreensProperty); }
            set { SetValue(ScreensProperty, value); }
        }

        /// <summary>
        /// Unscaled cell size; ScaledGridCellSize is this multiplied by AppliedScale on every
        /// arrange pass.
        /// </summary>
        public static readonly DependencyProperty GridCellSizeProperty =
            DependencyProperty.Register("GridCellSize", typeof(Size), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(new Size(Default_Margin, Default_Margin), FrameworkPropertyMetadataOptions.AffectsArrange));

        public Size GridCellSize
        {
            get { return (Size)GetValue(GridCellSizeProperty); }
            set { SetValue(GridCellSizeProperty, value); }
        }

        /// <summary>
        /// Get the scaled margin to use
        /// </summary>
        public static readonly DependencyProperty ScaledGridCellSizeProperty =
            DependencyProperty.Register("ScaledGridCellSize", typeof(Size), typeof(CanvasConfigurator),
                new PropertyMetadata(new Size(Default_Margin, Default_Margin)));

        /// <summary>
        /// Output of SetScaledGridCellSize, e.g. a 20×20 cell at scale 0.5 becomes 10×10.
        /// </summary>
        public Size ScaledGridCellSize
        {
            get { return (Size)GetValue(ScaledGridCellSizeProperty); }
            set { SetValue(ScaledGridCellSizeProperty, value); }
        }

        public static readonly DependencyProperty ShowGridLineProperty =
            DependencyProperty.Register("ShowGridLine", typeof(bool), typeof(CanvasConfigurator),
                new PropertyMetadata(false));

        public bool ShowGridLine
        {
            get { return (bool)GetValue(ShowGridLineProperty); }
            set { SetValue(ShowGridLineProperty, value); }
        }

        /// <summary>
        /// This property holds the applied scale value to screen control, you can use this
        /// to calculate gridline width to props 'ViewBox'
        /// </summary>
        public static readonly DependencyProperty AppliedScaleProperty =
            DependencyProperty.Register("AppliedScale", typeof(double), typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// Written by ArrangeOverride when UseBestFit is true; otherwise its current value is used
        /// as the scale.
        /// </summary>
        public double AppliedScale
        {
            get { return (double)GetValue(AppliedScaleProperty); }
            set { SetValue(AppliedScaleProperty, value); }
        }

        #endregion DependencyProperties

        #region Constructor

        /// <summary>
        /// Preview handlers run in the tunnelling phase, so the press position and source are
        /// captured before child elements handle the mouse.
        /// </summary>
        public CanvasConfigurator()
        {
            IsTemplateApplies = false;
            this.PreviewMouseDown += CanvasConfigurator_PreviewMouseDown;
            this.PreviewMouseUp += CanvasConfigurator_PreviewMouseUp;
        }

        /// <summary>
        /// Points the default style key at this type so the theme's style, and with it the template
        /// holding the named parts, is applied.
        /// </summary>
        static CanvasConfigurator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CanvasConfigurator),
                new FrameworkPropertyMetadata(typeof(CanvasConfigurator)));

          }
        #endregion Constructor

        #region OverridenMethods

        /// <summary>
        /// Parts are resolved in order and each missing one throws; IsTemplateApplies is set only
        /// after all three are found.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Part_Expander = GetTemplateChild("Part_Expander") as Grid;
            if (Part_Expander == null)
                throw new NullReferenceException("Template parts Part_Expander not available");

            // Called before the visual tree of Part_Expander is searched for the WindowPanel.
            Part_Expander.OnApplyTemplate();

            WindowPanel = ControlHelperLib.UIHelper.FindVisualChild<WindowPanel>(Part_Expander);
            if (WindowPanel == null)
                throw new NullReferenceException("Items container messing");

            Part_Scroller = GetTemplateChild("Part_Scroller") as ScrollViewer;
            if (Part_Scroller == null)
                throw new NullReferenceException("Items container messing");

            IsTemplateApplies = true;

        }

        /// <summary>
        /// Keeps the base arrange result as the returned size and only updates scale-related
        /// properties as a side effect. Order matters: the scale must be settled first, because the
        /// window panel, grid cells, screen panel and container sizes are all derived from it.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Size finalSize = base.ArrangeOverride(arrangeBounds);

            if (!IsTemplateApplies)
            {
                return finalSize;
            }

            if (Rows == 0 || Columns == 0)
                return finalSize;

            // The returned Rect gives the pixel size the full display grid needs, mullions
            // included, before scaling.
            var boundaryRect = Calculator.CalculateBounds(DisplayResolution, 
                new Mullion(HorizontalMullion, VerticalMullion), Rows, Columns);

            AppliedScale = GetAppliedScaleToUse(AppliedScale, arrangeBounds, boundaryRect.Size);
            SetWindowPanelScale(AppliedScale);
            SetScaledGridCellSize(AppliedScale);

            // Uses the same boundary size scaled by the just-chosen AppliedScale, so the screen
            // panel matches what the WindowPanel draws.
            var newSize = GetScreenPanelSizeWithScaleApplied(boundaryRect, AppliedScale);
            SetScreenPanelSize(newSize);

            // Reads AppliedScale back from the property, so it must run after the scale is
            // assigned above.
            SetCanvasContainerSize();
            return finalSize;
        }

        private void SetWindowPanelScale(double appliedScale)
        {
            WindowPanel.AppliedScale = appliedScale;
        }

        private void SetScaledGridCellSize(double appliedScale)
        {
            ScaledGridCellSize = new Size(GridCellSize.Width * appliedScale, GridCellSize.Height * appliedScale);
        }

        /// <summary>
        /// Example: bounds 3840×2160 at scale 0.25 give a 960×540 screen panel.
        /// </summary>
        private static Size GetScreenPanelSizeWithScaleApplied(Rect boundaryRect, double appliedScale)
        {
            return new Size(boundaryRect.Size.Width * appliedScale, boundaryRect.Size.Height * appliedScale);
        }

        private void SetScreenPanelSize(Size newSize)
        {
            ScreenPanelHeight = newSize.Height;
            ScreenPanelWidth = newSize.Width;
        }

        /// <summary>
        /// Takes the smaller of the horizontal and vertical ratios of available space, less 40
        /// pixels, to the needed size, so the whole grid fits both ways. Example: bound 1000×600,
        /// needed 1920×1080 gives 960/1920 = 0.5 and 560/1080 ≈ 0.519, so 0.5 is returned. A bound
        /// under 40 pixels in either direction yields a scale of zero.
        /// </summary>
        private double GetAppliedScaleToUse(double currentAppliedScale, Size sizeInPixelsOfBound, Size sizeInPixelsNeeded)
        {
            if (!UseBestFit)
            {
                return currentAppliedScale;
            }

            var heightFactor = (sizeInPixelsOfBound.Width - 40) / (sizeInPixelsNeeded.Width);
            var widthFactor = (sizeInPixelsOfBound.Height - 40) / (sizeInPixelsNeeded.Height);

            var bestScaleFactor = Math.Min(heightFactor, widthFactor);
            return Math.Max(0.0, bestScaleFactor);
        }

        /// <summary>
        /// Example: workspace 3840×2160 at scale 0.25 gives a container of 980 wide and 560 high.
        /// </summary>
        private void SetCanvasContainerSize()
        {
            CanvasCointainerHeight = CanvasWorkspaceRect.Height * AppliedScale + Default_Margin;
            CanvasCointainerWidth = CanvasWorkspaceRect.Width * AppliedScale + Default_Margin;
        }

        #endregion OverridenMethods

        #region Misc From Matrix

        /// <summary>
        /// Remembers the element first hit and the press point for the comparison done on release.
        /// </summary>
        private void CanvasConfigurator_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _previewMouseSource = e.OriginalSource;

            _lastClickedOnPoint = e.GetPosition(this);
        }

        /// <summary>
        /// Suppresses the release as a click when the pointer moved far enough to count as a drag.
        /// By default the threshold is half the system drag distance; when press and release hit
        /// the same element it becomes three times that distance. For example, with a system
        /// distance of 4, a 3-pixel move across different elements is handled, but the same move on
        /// one element is not, because that needs 12.
        /// </summary>
        private void CanvasConfigurator_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Vector movedPoint = _lastClickedOnPoint - e.GetPosition(this);

            double thresholdHorizontalDragDistance = SystemParameters.MinimumHorizontalDragDistance / 2;
            double thresholdVerticalDragDistance = SystemParameters.MinimumVerticalDragDistance / 2;

            if (_previewMouseSource == e.OriginalSource)
            {
                thresholdHorizontalDragDistance = SystemParameters.MinimumHorizontalDragDistance * THRESHOLD_FOR_SAME_SOURCES;
                thresholdVerticalDragDistance = SystemParameters.MinimumVerticalDragDistance * THRESHOLD_FOR_SAME_SOURCES;
            }

            // Only checked while the right button is up, so a release that happens with the right
            // button still held is never suppressed here.
            if (e.RightButton == MouseButtonState.Released)
            {
                // Movement along either axis alone is enough to pass the threshold.
                if (Math.Abs(movedPoint.X) >= thresholdHorizontalDragDistance ||
                    Math.Abs(movedPoint.Y) >= thresholdVerticalDragDistance)
                {
                    e.Handled = true;
                }
            }
        }

        #endregion Misc From Matrix

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; used solely by the WindowPanel
        /// setter.
        /// </summary>
        private void NotifyPropertyChanged(string strPropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }
    }
}
