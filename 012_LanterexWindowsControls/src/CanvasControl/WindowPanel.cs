/*
 * Lays out children on a scalable canvas. Each child is placed by its attached HShift and VShift
 * offsets and sized by its attached Dimension, all multiplied by the panel's AppliedScale at
 * arrange time. Changing the scale remeasures and rearranges the panel, and changing a child's
 * attached values rearranges this panel. Measure claims all the available space unless a dimension
 * is unbounded, in which case it reports the largest child. After each arrange, an optional
 * ArrangeCompleted callback is queued on the dispatcher.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls.CanvasControl
{
    public class WindowPanel : Panel
    {
        #region DependencyProperties

        #region AppliedScale

        /// <summary>
        /// Multiplier for every child's offset and size; the default of 1.0 leaves the stored
        /// values unchanged.
        /// </summary>
        public static readonly DependencyProperty AppliedScaleProperty
            = DependencyProperty.Register("AppliedScale", typeof (double), typeof (WindowPanel),
                                          new FrameworkPropertyMetadata(1.0,
                                                                        FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                                        FrameworkPropertyMetadataOptions.AffectsArrange |
                                                                        FrameworkPropertyMetadataOptions.
                                                                            AffectsParentArrange |
                                                                        FrameworkPropertyMetadataOptions.AffectsRender));


        #endregion



        public double AppliedScale
        {
            get { return (double) GetValue(AppliedScaleProperty); }
            set { SetValue(AppliedScaleProperty, value); }
        }

        #region HShift

        /// <summary>
        /// The offset is unscaled and stored as an int; AffectsParentArrange reruns this panel's
        /// arrange when a child's value changes.
        /// </summary>
        public static readonly DependencyProperty HShiftProperty =
            DependencyProperty.RegisterAttached("HShift", typeof (int), typeof (WindowPanel),
                                                new FrameworkPropertyMetadata(0,
                                                                              FrameworkPropertyMetadataOptions.
                                                                                  AffectsParentArrange));

        public static int GetHShift(DependencyObject obj)
        {
            return (int) obj.GetValue(HShiftProperty);
        }

        /// <summary>
        /// Takes a double but stores an int, so the value is truncated toward zero: 12.9 stores 12
        /// and -3.7 stores -3.
        /// </summary>
        public static void SetHShift(DependencyObject obj, double value)
        {
            obj.SetValue(HShiftProperty, (int) value);
        }

        #endregion

        #region VShift

        public static readonly DependencyProperty VShiftProperty =
            DependencyProperty.RegisterAttached("VShift", typeof (int), typeof (WindowPanel),
                                                new FrameworkPropertyMetadata(0,
                                                                              FrameworkPropertyMetadataOptions.
                                                                                  AffectsParentArrange));

        public static int GetVShift(DependencyObject obj)
        {
            return (int) obj.GetValue(VShiftProperty);
        }

        /// <summary>
        /// Truncates the same way as SetHShift.
        /// </summary>
        public static void SetVShift(DependencyObject obj, double value)
        {
            obj.SetValue(VShiftProperty, (int) value);
        }

        #endregion

        #region Dimension

        /// <summary>
        /// Unscaled child size, 10 by 10 when not set.
        /// </summary>
        public static readonly DependencyProperty DimensionProperty =
            DependencyProperty.RegisterAttached("Dimension", typeof (Size), typeof (WindowPanel),
                                                new FrameworkPropertyMetadata(new Size(10, 10),
                                                                              FrameworkPropertyMetadataOptions.
                                                                                  AffectsParentArrange));

        public static Size GetDimension(DependencyObject obj)
        {
            return (Size) obj.GetValue(DimensionProperty);
        }

        public static void SetDimension(DependencyObject obj, Size value)
        {
            obj.SetValue(DimensionProperty, value);
        }

        #endregion

        #endregion
        public WindowPanel()
        {
            RequestBringIntoView += WindowPanel_RequestBringIntoView;
        }

        /// <summary>
        /// Marking the request handled stops it from bubbling to an enclosing ScrollViewer, so
        /// focusing or selecting a child does not scroll the view.
        /// </summary>
        private static void WindowPanel_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// With a finite size in both directions, the panel claims all of it. Only when the width
        /// or height is unbounded, as inside a scrolling container, does it fall back to the
        /// children's largest desired size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (double.IsPositiveInfinity(availableSize.Width) || double.IsPositiveInfinity(availableSize.Height))
            {
                return GetMaximumRequiredSize();
            }
            return availableSize;

        }

        /// <summary>
        /// Width and height are maximised separately and ignore shifts and scale: children wanting
        /// 100x40 and 60x80 give 100x80. Each child is measured with unbounded space so that
        /// DesiredSize reflects its natural size.
        /// </summary>
        private Size GetMaximumRequiredSize()
        {
            var maxSize = new Size(0,0);
            foreach(UIElement child in Children)
            {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                maxSize.Width = System.Math.Max(maxSize.Width, child.DesiredSize.Width);
                maxSize.Height = System.Math.Max(maxSize.Height, child.DesiredSize.Height);
            }
            return maxSize;
        }

        /// <summary>
        /// A child's own desired size is ignored, and its rect comes only from the attached values.
        /// For example, HShift 20, VShift 10 and Dimension 50x30 at AppliedScale 1.5 give a rect at
        /// (30, 15) sized 75x45.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                var shiftX = ((int) child.GetValue(HShiftProperty))*AppliedScale;
                var shiftY = ((int) child.GetValue(VShiftProperty))*AppliedScale;
                var dimension = (Size) child.GetValue(DimensionProperty);
                var scaledDimension = new Size(dimension.Width*AppliedScale, dimension.Height*AppliedScale);
                var rect = new Rect(new Point(shiftX, shiftY), scaledDimension);
                child.Arrange(rect);
            }
            if (ArrangeCompleted != null)
            {
                // BeginInvoke at Render priority runs the callback later, after this arrange pass
                // has returned, with the final size as its argument.
                Application.Current.Dispatcher.BeginInvoke(ArrangeCompleted, System.Windows.Threading.DispatcherPriority.Render, finalSize);
            }
            return finalSize;
        }

        /// <summary>
        /// Public delegate field; when it is null, no callback is queued.
        /// </summary>
        public System.Action<Size> ArrangeCompleted;
    }
}
