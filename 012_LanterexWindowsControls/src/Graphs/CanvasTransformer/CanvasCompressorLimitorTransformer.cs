/*
 * Maps compressor or limiter curves onto canvas pixels, with input level on x and output level on
 * y. The inherited ConvertRatio stores the canvas size; this override then derives pixels per dB
 * for each axis and passes them to AssignRatio. Every mapping method and axis extent multiplies by
 * those ratios, so they are meaningful only after ConvertRatio has run. The y mapping is flipped
 * so that OutputMax sits at 0 and values grow downward.
 */
using System;
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CanvasTransformer
{
	internal class CanvasCompressorLimitorTransformer : CanvasTransformerBase
	{
		#region Private fields
		//The maximum input (db).
		private double _InputMax;
		//The minimum input (db).
		private double _InputMin;
		//The maximum output (db).
		private double _OutputMax;
        //The minimum output for the compressor
        private double _OutputMin;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="CanvasCompressorLimitorTransformer"/> class.
		/// </summary>
		/// <param name="inputMax">The max input.</param>
		/// <param name="inputMin">The min input.</param>
		/// <param name="outputMax">The max output.</param>
		/// <param name="outputMin">The min output.</param>
        public CanvasCompressorLimitorTransformer(double inputMax, double inputMin, double outputMax, double outputMin)
		{
			_InputMax = inputMax;
			_InputMin = inputMin;
			_OutputMax = outputMax;
            _OutputMin = outputMin;
		}
		#endregion

		#region Properties
		//Calculate the value of offsetting distance of Y axis asix.
		public double CanvasOutputDelta
		{
			// Negated OutputMax; with OutputMax 6, a level of 0 becomes −6, which
			// GetCanvasYAxisValue scales and flips to 6·ratio.
			get { return -OutputMax; }
		}

		/// <summary>
		/// Gets the max input.
		/// </summary>
		/// <value>The max input.</value>
		public double InputMax
		{
			get { return _InputMax; }
		}

		/// <summary>
		/// Gets the min input.
		/// </summary>
		/// <value>The min input.</value>
		public double InputMin
		{
			get { return _InputMin; }
		}

		/// <summary>
		/// Gets the max output.
		/// </summary>
		/// <value>The max output.</value>
		public double OutputMax
		{
			get { return _OutputMax; }
		}

		/// <summary>
		/// Gets the min output.
		/// </summary>
		/// <value>The min output.</value>
		public double OutputMin
		{
			get { return _OutputMin; }
		}

		/// <summary>
		/// Gets CanvasXAxisMax.
		/// </summary>
		/// <value>CanvasXAxisMax</value>
		public override double CanvasXAxisMax
		{
			// For a non-empty range this equals the width passed to ConvertRatio, since (InputMax
			// − InputMin)·xRatio equals that width; CanvasXAxisMin is always 0.
			get { return GetCanvasXAxisValue(InputMax); }
		}

		/// <summary>
		/// Gets the canvas x axis min.
		/// </summary>
		/// <value>The canvas x axis min.</value>
		public override double CanvasXAxisMin
		{
			get { return GetCanvasXAxisValue(InputMin); }
		}

		/// <summary>
		/// Gets CanvasYAxisMax.
		/// </summary>
		/// <value>CanvasYAxisMax</value>
		public override double CanvasYAxisMax
		{
			// Always 0, the top edge. CanvasYAxisMin gives (OutputMax − OutputMin)·yRatio, which
			// is the height: 400 for outputs 0 to −80 on 400 pixels.
			get { return GetCanvasYAxisValue(OutputMax); }
		}

		/// <summary>
		/// Gets the canvas y axis min.
		/// </summary>
		/// <value>The canvas y axis min.</value>
		public override double CanvasYAxisMin
		{
			get { return GetCanvasYAxisValue(OutputMin); }
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Gets the canvas x axis value.
		/// </summary>
		/// <param name="xVal">The x val.</param>
		/// <returns>The value x.</returns>
		public override double GetCanvasXAxisValue(double xVal)
		{
			// Linear in dB from InputMin; with inputs −80 to 0 on 400 pixels, −40 maps to 200.
			return (xVal - InputMin) * CanvasXAxisRatio;
		}

		/// <summary>
		/// Gets a value corresponding to the canvas y axis.
		/// </summary>
		/// <param name="yVal">The y val.</param>
		/// <returns>The value y.</returns>
		public override double GetCanvasYAxisValue(double yVal)
		{
			// OutputMax maps to 0 and OutputMin maps to the canvas height; with outputs 0 to −80
			// and a yRatio of 5, −20 maps to 100.
			return -((yVal + CanvasOutputDelta) * CanvasYAxisRatio);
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
			// An empty range, a zero size or a NaN size keeps the ratio at 1, rather than dividing
			// by zero or spreading NaN into every coordinate.
			if (InputMax != InputMin && newCanvasXAxisMax != 0 && !double.IsNaN(newCanvasXAxisMax))
			{
				xRatio = newCanvasXAxisMax / (InputMax - InputMin);
			}

			if (OutputMax != OutputMin && newCanvasYAxisMax != 0 && !double.IsNaN(newCanvasYAxisMax))
			{
				yRatio = newCanvasYAxisMax / (OutputMax - OutputMin);
			}

			// Both ratios are replaced together, so a guarded axis returns to 1 even if it had
			// another ratio before.
			AssignRatio(xRatio, yRatio);
		}
		#endregion
	}
}
