/*
 * Builds the input-to-output level polyline for a limiter graph. The curve starts at the lower
 * corner (InputMin, OutputMin), reaches the threshold through either a single hard-knee point or a
 * ramp from the base class, and then stays flat at the threshold up to InputMax.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    public class CurveLimiterCalculator : CurveCompressorLimiterCalculatorBase
    {
        #region Ctor

        public CurveLimiterCalculator() 
        { 
        }

        public CurveLimiterCalculator(double inputMax, double inputMin, double outputMax, double outputMin) : base(inputMax, inputMin, outputMax, outputMin)
        {            
        }

        #endregion

        #region Methods

        public virtual List<Point> GetLimiterCurve(double threshold, Boolean isSoftKnee)
        {
            List<Point> changeInLevel = new List<Point>();
            changeInLevel.Add(new Point(InputMin, OutputMin));
            if (isSoftKnee)
            {
                foreach (Point point in GetLinearRampValues(threshold, 100, 10))
                {
                    changeInLevel.Add(point);
                }
            }
            else
            {
                // With a hard knee, the corner sits on the unity line at (threshold, threshold).
                changeInLevel.Add(new Point(threshold, threshold));
            }
            changeInLevel.Add(new Point(InputMax, threshold));
            return changeInLevel;
        }

        #endregion
    }
}
