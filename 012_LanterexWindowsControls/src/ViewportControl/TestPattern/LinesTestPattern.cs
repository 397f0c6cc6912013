/*
 * Draws a test pattern of parallel lines, tiled across the control and turned by the Angle
 * property, inside the Border that the control template provides. OnApplyTemplate finds that
 * Border and draws once, and each change to Angle or LineBrush redraws by replacing the Border's
 * child with a new filled Rectangle. Until the template has been applied, redraw requests return
 * without doing anything.
 */
namespace Lanterex.Windows.Controls.ViewportControl.TestPattern
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    [TemplatePart(Name = TemplateParts.Border, Type = typeof(Border))]
    public class LinesTestPattern : Control
    {
        /// <summary>
        /// Part names the control template must supply. The Border is looked up by this name when
        /// the template is applied.
        /// </summary>
        internal static class TemplateParts
        {
            public const string Border = "PART_CustomBorder";
        }
        public static readonly DependencyProperty AngleProperty;
        public static readonly DependencyProperty LineBrushProperty;

        static LinesTestPattern()
        {
            // Angle is in degrees and defaults to 135. Each change calls DrawLines so the pattern
            // is rebuilt with the new rotation.
            LinesTestPattern.AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(LinesTestPattern),  new UIPropertyMetadata(135.0,
                new PropertyChangedCallback(LinesTestPattern.OnAnglePropertyChanged)));
            LinesTestPattern.LineBrushProperty = DependencyProperty.Register("LineBrush", typeof(Brush), typeof(LinesTestPattern), new UIPropertyMetadata(Brushes.Black,
                new PropertyChangedCallback(LinesTestPattern.LineBrushPropertyChanged)));
            // Points the default style lookup at this type, so the theme style for
            // LinesTestPattern supplies the template containing PART_CustomBorder.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LinesTestPattern), new FrameworkPropertyMetadata(typeof(LinesTestPattern)));
        }

        protected Border MainBorder { get; set; }

        /// <summary>
        /// Apply the style template
        /// </summary>
        public override void OnApplyTemplate()
        {
            //get the border
            this.MainBorder = this.GetTemplateChild(TemplateParts.Border) as Border;
            // If the template has no Border with this name, nothing is drawn, and later property
            // changes also return early in DrawLines.
            if (this.MainBorder == null)
            {
                return;
            }

            //now draw the lines
            this.DrawLines();
        }

        /// <summary>
        /// Draw the great test pattern!
        /// </summary>
        private void DrawLines()
        {
            //get out if not loaded
            if (this.MainBorder == null)
            {
                // Property callbacks can fire before the template is applied, when MainBorder is
                // still null.
                return;
            }
            //reset the content
            this.MainBorder.Child = null;
            // The old rectangle is dropped before a new one is built, so repeated changes never
            // stack patterns.
            this.MainBorder.InvalidateVisual();

            // Supply a pen for the line drawing
            PresentationSource source = PresentationSource.FromVisual(this);
            double scale = source != null && source.CompositionTarget != null
                ? source.CompositionTarget.TransformToDevice.M11
                : 1.0;
            // The factor turns device pixels into device-independent units. At 144 DPI, M11 is
            // 1.5, so size is about 0.667 and the 2.0 * size pen is about 1.333 units, which is 2
            // physical pixels before the brush's own scaling.
            double size = 1.0 / scale;
            Pen penLines = new Pen(this.LineBrush, 2.0 * size);
            // Pixel snapping keeps the rectangle's edges on whole device pixels.
            Rectangle rect = new Rectangle { SnapsToDevicePixels = true };

            //draw the lines
            rect.Fill = new DrawingBrush
            {
                TileMode = TileMode.Tile,
                Viewport = new Rect(0, 0, 10, 8.5),
                Viewbox = new Rect(0, 0, 10, 20),
                ViewboxUnits = BrushMappingMode.Absolute,
                ViewportUnits = BrushMappingMode.Absolute,
                Transform = new RotateTransform { Angle = this.Angle },
                Drawing = new GeometryDrawing
                {
                    Pen = penLines,
                    Geometry = new GeometryGroup
                    {
                        Children =
                                               {
                                                   new LineGeometry(new Point(0, 10),
                                                                    new Point(30, 10))
                                               }
                    }
                }
            };
            // The rectangle has no explicit size, so it takes the layout space that the Border
            // gives it.
            this.MainBorder.Child = rect;
        }

        #region Angle

        public double Angle
        {
            get { return (double)this.GetValue(AngleProperty); }
            set { this.SetValue(AngleProperty, value); }
        }

        /// <summary>
        /// Redraws on every Angle change. The tiled brush is rebuilt, not updated in place.
        /// </summary>
        private static void OnAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as LinesTestPattern).DrawLines();
        }
        #endregion

        #region LineBrush

        public Brush LineBrush
        {
            get { return (Brush)this.GetValue(LineBrushProperty); }
            set { this.SetValue(LineBrushProperty, value); }
        }

        /// <summary>
        /// Swapping the brush needs a new Pen, so the whole pattern is rebuilt.
        /// </summary>
        private static void LineBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as LinesTestPattern).DrawLines();
        }
        #endregion
    }
}
