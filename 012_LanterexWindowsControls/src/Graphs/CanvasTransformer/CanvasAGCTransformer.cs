/*
 * Adds the reverse y mapping to the compressor-style dB-to-canvas transformer, turning a canvas y
 * coordinate back into an output level.
 */
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CanvasTransformer
{
	internal class CanvasAGCTransformer : CanvasCompressorLimitorTransformer
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="CanvasAGCTransformer"/> class.
		/// </summary>
		/// <param name="inputMax">The max input.</param>
		/// <param name="inputMin">The min input.</param>
		/// <param name="outputMax">The max output.</param>
		/// <param name="outputMin">The min output.</param>
		public CanvasAGCTransformer(double inputMax, double inputMin, double outputMax, double outputMin)
			: base(inputMax, inputMin, outputMax, outputMin)
		{
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Gets the value from canvas y axis.
		/// </summary>
		/// <param name="yVal">The y val.</param>
		/// <returns>The value x.</returns>
		public double GetValueFromCanvasYAxis(double yVal)
		{
			// Inverts GetCanvasYAxisValue: since y = −(v − OutputMax)·ratio, v = −y/ratio +
			// OutputMax. With OutputMax 10 and ratio 2, y = 40 gives −10 dB. Until ConvertRatio
			// runs, the ratio is 1.
			return (-yVal / CanvasYAxisRatio) - CanvasOutputDelta;
		}
		#endregion
	}
}
