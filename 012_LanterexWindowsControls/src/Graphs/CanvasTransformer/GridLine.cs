/*
 * Holds one grid segment as a WPF PointCollection, the point type used by Polyline and Polygon,
 * with the start and end points in that order.
 */
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CanvasTransformer
{
	/// <summary>
	/// A line class that contains the collection of points and plot graph lines.
	/// </summary>
	internal class GridLine
	{
		#region Member Variables
		private System.Windows.Media.PointCollection _Points =
			new System.Windows.Media.PointCollection();
		#endregion

		#region Properties
		/// <summary>
		/// The setter replaces the whole collection; the constructor adds to the collection present
		/// at construction.
		/// </summary>
		public System.Windows.Media.PointCollection Points
		{
			get { return _Points; }
			set { _Points = value; }
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="GridLine" /> class.
		/// </summary>
		/// <param name="point1">Start point of the line.</param>
		/// <param name="point2">End point of the line.</param>
		public GridLine(Point point1, Point point2)
		{
			// The start point is added first and the end point second, giving a two-point
			// collection.
			Points.Add(point1);
			Points.Add(point2);
		}
		#endregion
	}
}
