/*
 * Maps noise-gate input and output levels onto canvas coordinates. Input runs left to right from
 * InputMin, and output runs downward from OutputMax at y = 0. ConvertRatio must be called with the
 * canvas size before any mapping, because it sets the pixels-per-unit ratios that every method
 * multiplies by; until then both ratios are 1. Besides the axis mapping, the class offers pixel
 * helpers measured from the minimum corner and a distance helper.
 */
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CanvasTransformer
{
    internal class CanvasNoiseGateLimitorTransformer : CanvasTransformerBase
    {
        #region Private fields
        private double _InputMax;
        private double _InputMin;
        private double _OutputMax;
        private double _OutputMin;
        #endregion

        #region Constructor
        public CanvasNoiseGateLimitorTransformer(double inputMax, double inputMin, double outputMax, double outputMin)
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
            // Negated OutputMax; adding it to a level gives the distance below the top, which
            // GetCanvasYAxisValue scales and flips.
            get { return -OutputMax; }
        }

        public double InputMax
        {
            get { return _InputMax; }
        }

        public double InputMin
        {
            get { return _InputMin; }
        }

        public double OutputMax
        {
            get { return _OutputMax; }
        }

        public double OutputMin
        {
            get { return _OutputMin; }
        }

        public override double CanvasXAxisMax
        {
            get { return GetCanvasXAxisValue(InputMax); }
        }
                
        public override double CanvasXAxisMin
        {
            get { return GetCanvasXAxisValue(InputMin); }
        }
                
        public override double CanvasYAxisMax
        {
            get { return GetCanvasYAxisValue(OutputMax); }
        }

        public override double CanvasYAxisMin
        {
            get { return GetCanvasYAxisValue(OutputMin); }
        }
        #endregion

        #region Member Functions
        public override double GetCanvasXAxisValue(double xVal)
        {
            return (xVal - InputMin) * CanvasXAxisRatio;
        }

        public override double GetCanvasYAxisValue(double yVal)
        {
            // OutputMax maps to 0, and lower levels map to larger y. With outputs 0 to −80 and a
            // yRatio of 5, −20 maps to 100 and −80 maps to 400.
            return -((yVal + CanvasOutputDelta) * CanvasYAxisRatio);
        }

        public double GetYPixel(double yVal)
        {
            // Unlike GetCanvasYAxisValue, this is measured up from OutputMin and is not flipped:
            // −20 gives (−20 + 80)·5 = 300.
            return (yVal - OutputMin) * CanvasYAxisRatio;
        }

        public double GetXPixel(double xVal)
        {
            return (xVal - InputMin) * CanvasXAxisRatio;
        }

        public double GetdeltaXPixel(double xVal)
        {
            // The sign is dropped, so the result is a length: −10 and 10 both give
            // 10·CanvasXAxisRatio.
            if (xVal < 0)
            {
                xVal = -xVal;
            }
            return xVal * CanvasXAxisRatio;
        }

        public override void ConvertRatio(double newCanvasXAxisMax, double newCanvasYAxisMax)
        {
            base.ConvertRatio(newCanvasXAxisMax, newCanvasYAxisMax);

            double xRatio = 1;
            double yRatio = 1;
            // An empty range or a zero canvas size keeps the ratio at 1 instead of dividing by
            // zero. Inputs −80 to 0 on a 400-pixel width give 5 pixels per dB.
            if (InputMax != InputMin && newCanvasXAxisMax != 0)
            {
                xRatio = newCanvasXAxisMax / (InputMax - InputMin);
            }

            if (OutputMax != OutputMin && newCanvasYAxisMax != 0)
            {
                yRatio = newCanvasYAxisMax / (OutputMax - OutputMin);
            }

            AssignRatio(xRatio, yRatio);
        }
        #endregion
    }
}
