using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

using Lanterex.Windows.Controls.FlatUI.Graphs;


namespace Lanterex.Windows.Controls.Graphs
{
    /// <summary>A filter curve utilizing PointCollection which is more easily scaled.</summary>
    internal class DSPFilterCurve
    {
        #region Properties

        #region Filter

        /// <summary>A reference to the curve's filter.</summary>
        /// <remarks>We have this stored in case we need it, such as for a tooltip.</remarks>
        public IFilterGraph Filter { get; private set; }
        #endregion Filter

        #region Curve

        /// <summary>A collection of points that define the filter curve.</summary>
        public PointCollection Curve { get; private set; }
        #endregion Curve

        #region CurveBypassBackground

        /// <summary>Brush used to paint this filter when this filter is muted.</summary>
        public Brush CurveBypassBackground { get; private set; }
        #endregion CurveBypassBackground

        #region CurveBackground

        /// <summary>Brush used to paint this filter when in not muted.</summary>
        public Brush CurveBackground { get; private set; }
        #endregion CurveBackground

        #endregion Properties


        /// <summary>Default Constructor.</summary>
        /// <param name="filter">The <see cref="IFilterGraph"/> implementation that this class is representing.</param>
        /// <param name="curve">The scaled curve to plot.</param>
        /// <param name="curveBackground">Brush used to paint this filter when in not muted.</param>
        /// <param name="curveBypassBackground">Brush used to paint this filter when this filter is muted.</param>
        public DSPFilterCurve(IFilterGraph filter, PointCollection curve, Brush curveBackground, Brush curveBypassBackground)
        {
            this.Filter = filter;
            this.Curve = curve;
            if (filter is IFilterColor)
            {
                var tempFilter = filter as IFilterColor;
                BrushConverter converter = new BrushConverter();

                this.CurveBackground = converter.ConvertFromString(tempFilter.CurveBackground) as SolidColorBrush;
                this.CurveBypassBackground = converter.ConvertFromString(tempFilter.CurveBypassBackground) as SolidColorBrush;
            }
            else
            {
                this.CurveBackground = curveBackground;
                this.CurveBypassBackground = curveBypassBackground;
            }
        }
    }
}
