using System;
using System.Collections.Generic;
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    /// <summary>
    /// Base of the level-curve calculators (limiter, AGC): input level on X and output level on Y,
    /// both in dB, with a grid line every 10 dB.
    /// </summary>
    public abstract class CurveCompressorLimiterCalculatorBase : CurveCalculatorBase
    {
        private const double GridDistance = 10;

        protected CurveCompressorLimiterCalculatorBase()
            : this(0, -80, 0, -80)
        {
        }

        protected CurveCompressorLimiterCalculatorBase(double inputMax, double inputMin, double outputMax, double outputMin)
        {
            InputMax = inputMax;
            InputMin = inputMin;
            OutputMax = outputMax;
            OutputMin = outputMin;
        }

        public double InputMax { get; private set; }

        public double InputMin { get; private set; }

        public double OutputMax { get; private set; }

        public double OutputMin { get; private set; }

        public override List<double> GetVerticalGridXLocations()
        {
            return GetGridLocations(InputMin, InputMax);
        }

        public override List<double> GetHorizontalGridYLocations()
        {
            return GetGridLocations(OutputMin, OutputMax);
        }

        private static List<double> GetGridLocations(double min, double max)
        {
            List<double> locations = new List<double>();
            for (double value = min + GridDistance; value < max; value += GridDistance)
            {
                locations.Add(value);
            }
            return locations;
        }

        /// <summary>
        /// Points of a soft knee of kneeWidth dB centred on threshold: below the knee the output
        /// follows the input, above it the level rises by 1/ratio of the input, and across the knee
        /// the slope changes linearly from one to the other (one point per dB).
        /// </summary>
        protected List<Point> GetLinearRampValues(double threshold, double ratio, double kneeWidth)
        {
            List<Point> points = new List<Point>();
            double start = threshold - kneeWidth / 2;
            int steps = Math.Max(1, (int)Math.Ceiling(kneeWidth));
            for (int i = 0; i <= steps; i++)
            {
                double x = start + kneeWidth * i / steps;
                double over = x - start;
                points.Add(new Point(x, x + (1 / ratio - 1) * over * over / (2 * kneeWidth)));
            }
            return points;
        }
    }
}
