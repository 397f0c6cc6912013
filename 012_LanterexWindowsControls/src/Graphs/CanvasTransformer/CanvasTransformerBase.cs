/*
 * Converts data values to canvas coordinates and builds grid lines from them. Subclasses override
 * the axis mapping and extent members, which return 0 here. They also override ConvertRatio to
 * call this version, which stores the canvas size, and then AssignRatio with pixels per unit for
 * each axis. Both ratios start at 1 and change only through AssignRatio. The grid methods call the
 * overridden members, so they give correctly scaled lines only after ConvertRatio has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CanvasTransformer
{
	/// <summary>
	/// A base class defining the basic operations of Canvas converter 
	/// </summary>
	public abstract class CanvasTransformerBase
	{
		#region Member Variables
		/// <summary>
		/// The canvas x axis max.
		/// </summary>
		protected double _CanvasXAxisMax;
		/// <summary>
		/// The canvas y axis max.
		/// </summary>
		protected double _CanvasYAxisMax;
		#endregion

		#region Properties
		/// <summary>
		/// The convert ratio  the y scale value.
		/// </summary>
		private double _CanvasYAxisRatio = 1;
		/// <summary>
		/// Ratio of y scale
		/// </summary>
		public double CanvasYAxisRatio
		{
			get { return _CanvasYAxisRatio; }
		}

		private double _CanvasXAxisRatio = 1;

		// Ratio of x scale
		public double CanvasXAxisRatio
		{
			get { return _CanvasXAxisRatio; }
		}
		#endregion

		#region Virtual Properties
		/// <summary>
		/// Gets CanvasXAxisMax.
		/// </summary>
		/// <value>CanvasXAxisMax</value>
		public virtual double CanvasXAxisMax
		{
			// Without an override, all extents and mappings are 0, so the grid methods would
			// produce zero-length lines at the origin.
			get { return 0; }
		}

		/// <summary>
		/// Gets the canvas x axis min.
		/// </summary>
		/// <value>The canvas x axis min.</value>
		public virtual double CanvasXAxisMin
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets CanvasYAxisMax.
		/// </summary>
		/// <value>CanvasYAxisMax</value>
		public virtual double CanvasYAxisMax
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets the canvas y axis min.
		/// </summary>
		/// <value>The canvas y axis min.</value>
		public virtual double CanvasYAxisMin
		{
			get { return 0; }
		}
		#endregion

		#region Virtual Member Functions
		public virtual double GetCanvasXAxisValue(double xVal)
		{
			return 0;
		}

		public virtual double GetCanvasYAxisValue(double yVal)
		{
			return 0;
		}

		/// <summary>
		/// Convert x-axis and y-axis range to canvasXAaxisMax/canvasXAxisMin and canvasYAxisMax/canvasYAxisMin.
		/// </summary>
		/// <param name="newCanvasXAxisMax"></param>
		/// <param name="newCanvasYAxisMax"></param>
		public virtual void ConvertRatio(double newCanvasXAxisMax, double newCanvasYAxisMax)
		{
			// Only records the size; computing the ratios is left to the overrides, which call
			// this first.
			_CanvasXAxisMax = newCanvasXAxisMax;
			_CanvasYAxisMax = newCanvasYAxisMax;
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Assigns the X and Y ratios.
		/// </summary>
		/// <param name="xAxisRatio">The X axis ratio.</param>
		/// <param name="yAxisRatio">The Y axis ratio.</param>
		public void AssignRatio(double xAxisRatio, double yAxisRatio)
		{
			// Both ratios are replaced together, and every later coordinate is multiplied by them
			// as given.
			_CanvasXAxisRatio = xAxisRatio;
			_CanvasYAxisRatio = yAxisRatio;
		}

		/// <summary>
		/// Retrieve a collection of horizontal gird lines.
		/// </summary>
		/// <param name="hGridYLocations">A collection of Y calculated locations to draw horizontal grid lines.</param>		
		/// <returns>The gridline.</returns>
		public System.Collections.IEnumerable GetHorizontalGridLines(List<double> hGridYLocations)
		{
			// Each entry is a data value on the y axis, such as a level in dB, and is mapped here.
			// Lines span the full mapped x extent and keep the input order; an empty list yields
			// no lines.
			List<GridLine> lines = new List<GridLine>();
			foreach (double YLocation in hGridYLocations)
			{
				Point point1 = new Point(CanvasXAxisMin, GetCanvasYAxisValue(YLocation));
				Point point2 = new Point(CanvasXAxisMax, GetCanvasYAxisValue(YLocation));
				GridLine line = new GridLine(point1, point2);
				lines.Add(line);
			}

			// Returned as a non-generic IEnumerable, so callers see each GridLine as an object.
			return lines;
		}

		/// <summary>
		/// Retrieve a collection of vertical gird lines.
		/// </summary>
		/// <param name="vGridXLocations">A collection of X calculated locations to draw vertical grid lines.</param>
		/// <returns>The gridline.</returns>
		public System.Collections.IEnumerable GetVerticalGridLines(List<double> vGridXLocations)
		{
			// Each x value becomes a line from CanvasYAxisMin to CanvasYAxisMax, which for the
			// flipped transformers runs from the bottom edge up to 0.
			List<GridLine> lines = new List<GridLine>();
			foreach (double XLocation in vGridXLocations)
			{
				Point point1 = new Point(GetCanvasXAxisValue(XLocation), CanvasYAxisMin);
				Point point2 = new Point(GetCanvasXAxisValue(XLocation), CanvasYAxisMax);
				GridLine line = new GridLine(point1, point2);
				lines.Add(line);
			}

			return lines;
		}
		#endregion
	}
}
