using System;
using System.Collections.Generic;
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    /// <summary>
    /// Static curve of an automatic gain control. Below the threshold the level passes unchanged;
    /// from the threshold on the maximum gain is applied until the output reaches the bottom of the
    /// target window (the window is WindowValue dB high, centred on the target). Louder inputs are
    /// held inside the window: between its edges they pass unchanged, above it they stay at its top.
    /// </summary>
    public class CurveAGCCalculator : CurveCompressorLimiterCalculatorBase
    {
        public CurveAGCCalculator()
        {
        }

        public CurveAGCCalculator(double inputMax, double inputMin, double outputMax, double outputMin)
            : base(inputMax, inputMin, outputMax, outputMin)
        {
        }

        /// <summary>
        /// The point where the maximum-gain line (output = input + maximumGain) meets the bottom of
        /// the window.
        /// </summary>
        public Point GetPointAtWindowBottom(double threshold, double maximumGain, double target, double window)
        {
            double windowBottom = target - window / 2;
            return new Point(windowBottom - maximumGain, windowBottom);
        }

        /// <summary>
        /// The curve's corner points from InputMin to InputMax; the window top is capped at targetMax.
        /// </summary>
        public List<Point> GetAGCCurve(double threshold, double maximumGain, double target, double targetMax, double window)
        {
            Point bottom = GetPointAtWindowBottom(threshold, maximumGain, target, window);
            double windowTop = Math.Min(target + window / 2, targetMax);

            List<Point> curve = new List<Point>();
            curve.Add(new Point(InputMin, InputMin));
            curve.Add(new Point(threshold, threshold));
            curve.Add(new Point(threshold, threshold + maximumGain));
            curve.Add(bottom);
            curve.Add(new Point(bottom.Y, bottom.Y));
            curve.Add(new Point(windowTop, windowTop));
            curve.Add(new Point(InputMax, windowTop));
            return curve;
        }
    }
}
