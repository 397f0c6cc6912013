/*
 * Maps a frequency-response graph onto canvas pixels. Frequency is on x, linear from FrequencyMin;
 * level in dB is on y, flipped so that LevelMax is at the top edge. ConvertRatio, called with the
 * canvas size, sets the pixels per hertz and per dB that all mapping methods and axis extents use;
 * before it runs, both ratios are 1. The base class calls these overrides to place grid lines.
 */
using System;
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CanvasTransformer
{
	internal class CanvasFilterTransformer : CanvasTransformerBase
	{
		#region Private fields
		//The maximum frequency.
		private double _FrequencyMax;
		//The minimum frequency.
		private double _FrequencyMin;
		//The maximum level (db).
		private double _LevelMax;
		//The minimum level (db).
		private double _LevelMin;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="CanvasFilterTransformer"/> class.
		/// </summary>
		/// <param name="freqMax">The max frequency.</param>
		/// <param name="freqMin">The min frequency.</param>
		/// <param name="lvlMax">The max level.</param>
		/// <param name="lvlMin">The min level.</param>
		public CanvasFilterTransformer(double freqMax, double freqMin, double lvlMax, double lvlMin)
		{
			_FrequencyMax = freqMax;
			_FrequencyMin = freqMin;
			_LevelMax = lvlMax;
			_LevelMin = lvlMin;
		}
		#endregion

		#region Properties
		/// <summary>
		/// If the value is not equal 0,then  represents the offsetting distance of the canvas axis
		/// </summary>
		public double CanvasLevelDelta
		{
			// Negated LevelMax; with LevelMax 12, a level of 0 dB ends up 12 dB below the top.
			get { return -LevelMax; }
		}

		/// <summary>
		/// Gets the max frequency.
		/// </summary>
		/// <value>The max frequency.</value>
		public double FrequencyMax
		{
			get { return _FrequencyMax; }
		}

		/// <summary>
		/// Gets the min frequency.
		/// </summary>
		/// <value>The min frequency.</value>
		public double FrequencyMin
		{
			get { return _FrequencyMin; }
		}

		/// <summary>
		/// Gets the max level.
		/// </summary>
		/// <value>The max level.</value>
		public double LevelMax
		{
			get { return _LevelMax; }
		}

		/// <summary>
		/// Gets the min level.
		/// </summary>
		/// <value>The min level.</value>
		public double LevelMin
		{
			get { return _LevelMin; }
		}

		/// <summary>
		/// Gets CanvasXAxisMax.
		/// </summary>
		/// <value>CanvasXAxisMax</value>
		public override double CanvasXAxisMax
		{
			// For a non-empty range this equals the width given to ConvertRatio; CanvasXAxisMin is
			// always 0.
			get { return GetCanvasXAxisValue(FrequencyMax); }
		}

		/// <summary>
		/// Gets the canvas x axis min.
		/// </summary>
		/// <value>The canvas x axis min.</value>
		public override double CanvasXAxisMin
		{
			get { return GetCanvasXAxisValue(FrequencyMin); }
		}

		/// <summary>
		/// Gets CanvasYAxisMax.
		/// </summary>
		/// <value>CanvasYAxisMax</value>
		public override double CanvasYAxisMax
		{
			get { return GetCanvasYAxisValue(LevelMax); }
		}

		/// <summary>
		/// Gets the canvas y axis min.
		/// </summary>
		/// <value>The canvas y axis min.</value>
		public override double CanvasYAxisMin
		{
			get { return GetCanvasYAxisValue(LevelMin); }
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Gets the canvas X axis value.
		/// </summary>
		/// <param name="xVal">The X val.</param>
		/// <returns>The value x.</returns>
		public override double GetCanvasXAxisValue(double xVal)
		{
			// Linear in hertz rather than logarithmic: 0 to 20000 Hz on 1000 pixels gives 0.05
			// pixels per Hz, so 1 kHz maps to 50.
			return (xVal - FrequencyMin) * CanvasXAxisRatio;
		}

		/// <summary>
		/// Gets a value corresponding to the canvas Y axis.
		/// </summary>
		/// <param name="yVal">The y val.</param>
		/// <returns>The value y.</returns>
		public override double GetCanvasYAxisValue(double yVal)
		{
			// LevelMax maps to 0 and LevelMin to the height. With 12 to −12 dB on 240 pixels (10
			// per dB), 0 dB maps to 120 and −12 dB maps to 240.
			return -((yVal + CanvasLevelDelta) * CanvasYAxisRatio);
		}

		/// <summary>
		/// Convert x-axis and y-axis range to canvasXAaxisMax/canvasXAxisMin and canvasYAxisMax/canvasYAxisMin.
		/// </summary>
		/// <param name="newCanvasXAxisMax">The new canvas x axis max.</param>
		/// <param name="newCanvasYAxisMax">The new canvas y axis max.</param>
		public override void ConvertRatio(double newCanvasXAxisMax, double newCanvasYAxisMax)
		{
			base.ConvertRatio(newCanvasXAxisMax, newCanvasYAxisMax);

			double xRatio = 1;
			double yRatio = 1;
			// An empty range or a zero size keeps the ratio at 1 instead of dividing by zero.
			if (FrequencyMax != FrequencyMin && newCanvasXAxisMax != 0)
			{
				xRatio = newCanvasXAxisMax / (FrequencyMax - FrequencyMin);
			}

			if (LevelMax != LevelMin && newCanvasYAxisMax != 0)
			{
				yRatio = newCanvasYAxisMax / (LevelMax - LevelMin);
			}

			// Replaces both ratios at once, including any earlier value on an axis that was
			// guarded.
			AssignRatio(xRatio, yRatio);
		}
		#endregion
	}
}
