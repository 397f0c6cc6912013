namespace Lanterex.Windows.Controls.Graphs.MeterCalculator
{
    /// <summary>
    /// The output level an AGC gives for an input level, on the static curve that
    /// CurveAGCCalculator draws (the meter is not given the target maximum, so its window top is
    /// not capped).
    /// </summary>
    public static class MeterAGCCalculator
    {
        public static double GetOutput(double input, bool isBypassed, double threshold, double maximumGain, double target, double window)
        {
            if (isBypassed || input < threshold)
            {
                return input;
            }

            double windowBottom = target - window / 2;
            double windowTop = target + window / 2;
            if (input + maximumGain < windowBottom)
            {
                return input + maximumGain;
            }
            if (input < windowBottom)
            {
                return windowBottom;
            }
            return input > windowTop ? windowTop : input;
        }
    }
}
