/*
 * Turns filter settings into plottable frequency-response curves and grid lines for a graph whose
 * X axis is log10 of frequency times 1000 and whose Y axis is gain. Each public curve method
 * builds an sFilter through GetSFilter and samples its response on a geometric frequency sweep
 * from FrequencyMin up to FrequencyMax. NormalizePhysicalCurve then maps the physical (Hz, gain)
 * points to the normalized X scale and limits Y to the gain window. Composite curves multiply the
 * complex responses of several filters at each frequency before taking the log magnitude. The
 * grabber methods convert between Q and the two handle frequencies placed around a centre
 * frequency.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    public class CurveFilterCalculator : CurveCalculatorBase
    {
        #region Fields

        /// <summary>
        /// Multiplier from log10(Hz) to the normalized X axis: 1000 Hz maps to 3000 and 20 Hz to
        /// about 1301.
        /// </summary>
        private static double NormalizedFrequencyScale = 1000;

        /// <summary>
        /// Frequency bounds have getters only, so they are fixed after construction; they set both
        /// the sweep range of every curve and the span of the vertical grid.
        /// </summary>
        private double _FrequencyMax = 20000;
        private double _FrequencyMin = 20;

        /// <summary>
        /// Gain window in the same units as the curves' Y values. NormalizePhysicalCurve drops
        /// points below GainMin and pins points above GainMax.
        /// </summary>
        private double _GainMax = 24;
        private double _GainMin = -24;

        private double _QMax = 15;
        private double _QMin = 0.707;

        /// <summary>
        /// Spacing of horizontal grid lines; it is truncated to int when used, so any fractional
        /// part is ignored.
        /// </summary>
        private static double GainGridDistance = 5;

        /// <summary>
        /// Geometric sweep ratios: each sample is 1% above the previous one (0.1% for parametric
        /// and notch curves), so points are evenly spaced on the log axis. From 20 Hz to 20000 Hz
        /// this gives about 695 points, or about 6911 with the small step.
        /// </summary>
        const double _ParticularFrequencyStep = 1.01;
        const double _ParticularSmallFrequencyStep = 1.001;

        #endregion

        #region Ctor

        public CurveFilterCalculator()
        {
        }

        /// <summary>
        /// Both curve loops require a positive minimum frequency; with freqMin of zero or less,
        /// every curve method returns an empty list.
        /// </summary>
        public CurveFilterCalculator(double freqMax, double freqMin, double gainMax, double gainMin)
        {
            _FrequencyMax = freqMax;
            _FrequencyMin = freqMin;
            _GainMax = gainMax;
            _GainMin = gainMin;
        }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Log10 of values below 1 Hz is negative, and Log10 of 0 is negative infinity; both are
        /// clamped to 0, so every such frequency lands on the axis origin.
        /// </summary>
        public static double ConvertFrequencyPhysicalToNormalized(double phyFreq)
        {
            return Math.Max(Math.Log10(phyFreq) * NormalizedFrequencyScale, 0);
        }

        /// <summary>
        /// Inverse of the conversion above for non-negative inputs, e.g. 3000 gives 10^3 = 1000 Hz;
        /// frequencies that were clamped to 0 do not round-trip.
        /// </summary>
        public static double ConvertFrequencyNormalizedToPhysical(double norFreq)
        {
            return Math.Pow(10, norFreq / NormalizedFrequencyScale);
        }
        #endregion

        #region Getter / Setters

        public double NormalizedFrequencyMax
        {
            get { return ConvertFrequencyPhysicalToNormalized(this.FrequencyMax); }
        }

        public double NormalizedFrequencyMin
        {
            get { return ConvertFrequencyPhysicalToNormalized(this.FrequencyMin); }
        }

        public double FrequencyMax
        {
            get { return _FrequencyMax; }
        }

        public double FrequencyMin
        {
            get { return _FrequencyMin; }
        }

        public double GainMax
        {
            get { return _GainMax; }
            set { _GainMax = value; }
        }

        public double GainMin
        {
            get { return _GainMin; }
            set { _GainMin = value; }
        }

        public double QMax
        {
            get { return _QMax; }
            set { _QMax = value; }
        }

        public double QMin
        {
            get { return _QMin; }
            set { _QMin = value; }
        }

        #endregion

        #region Override

        /// <summary>
        /// Steps 10 Hz below 100, 100 Hz below 1000, 1000 Hz below 10000 and 10000 Hz above that,
        /// so lines fall on multiples within each decade. For 20 to 20000 Hz this yields 20, 30 …
        /// 90, 100 … 900, 1000 … 9000, 10000 and 20000, each converted to normalized X. The start
        /// is truncated to int, so a fractional FrequencyMin starts the grid just below it.
        /// </summary>
        public override List<double> GetVerticalGridXLocations()
        {
            List<double> localList = new List<double>() { };

            for (int freq = (int)FrequencyMin; freq <= FrequencyMax; )
            {
                localList.Add(ConvertFrequencyPhysicalToNormalized(freq));
                if (freq < 100)
                {
                    freq += 10;
                }
                else if (freq < 1000)
                {
                    freq += 100;
                }
                else if (freq < 10000)
                {
                    freq += 1000;
                }
                else
                {
                    freq += 10000;
                }
            }

            return localList;
        }

        /// <summary>
        /// Starts at GainMin rounded to the nearest integer and steps by GainGridDistance up to
        /// GainMax, also rounded. The inner check skips values that rounding pushed outside the
        /// real range. With -24 to 24 the lines sit at -24, -19, …, 16, 21.
        /// </summary>
        public override List<double> GetHorizontalGridYLocations()
        {
            List<double> localList = new List<double>() { };

            for (int gain = Convert.ToInt32(GainMin); gain <= Convert.ToInt32(GainMax); )
            {
                if (gain >= this.GainMin && gain <= this.GainMax)
                    localList.Add(gain);
                gain += (int)CurveFilterCalculator.GainGridDistance;
            }

            return localList;
        }

        #endregion

        #endregion

        #region Composite Filter

        /// <summary>
        /// Parametric and notch wrappers pass a fixed eSlope._6 and a zero-free Q path; GetSFilter
        /// builds these types from frequency, gain and Q only.
        /// </summary>
        private List<Point> GetPhysicalParametricFilterCurve(double centerFrequency, double gain, double q)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, gain, eSlope._6, q,
                                                            eFilterType.Parametric);
        }

        private List<Point> GetPhysicalNotchFilterCurve(double centerFrequency, double gain, double q)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, gain, eSlope._6, q,
                                                            eFilterType.Notch);
        }

        /// <summary>
        /// Pass filters are built from frequency, type and order only, so the zero gain and zero Q
        /// passed here do not reach their constructors.
        /// </summary>
        private List<Point> GetPhysicalHighPassFilterCurve(double centerFrequency, eSlope order)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, 0, order, 0,
                                                            eFilterType.HighPass);
        }

        private List<Point> GetPhysicalLowPassFilterCurve(double centerFrequency, eSlope order)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, 0, order, 0,
                                                            eFilterType.LowPass);
        }

        private List<Point> GetPhysicalHighPassBesselFilterCurve(double centerFrequency, eSlope order)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, 0, order, 0,
                                                            eFilterType.HighPassBessel);
        }

        private List<Point> GetPhysicalLowPassBesselFilterCurve(double centerFrequency, eSlope order)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, 0, order, 0,
                                                            eFilterType.LowPassBessel);
        }

        private List<Point> GetPhysicalHighPassLRFilterCurve(double centerFrequency, eSlope order)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, 0, order, 0,
                                                            eFilterType.HighPass_LinkwitzRiley);
        }

        private List<Point> GetPhysicalLowPassLRFilterCurve(double centerFrequency, eSlope order)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, 0, order, 0,
                                                            eFilterType.LowPass_LinkwitzRiley);
        }

        /// <summary>
        /// Shelving filters take gain and order but no Q.
        /// </summary>
        private List<Point> GetPhysicalBassFilterCurve(double centerFrequency, double gain, eSlope order)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, gain, order, 0,
                                                            eFilterType.Bass);
        }

        private List<Point> GetPhysicalTrebleFilterCurve(double centerFrequency, double gain, eSlope order)
        {
            return GetPhysicalSingleFilterCurve(this.FrequencyMax, this.FrequencyMin,
                                                            this.GainMax, this.GainMin,
                                                            centerFrequency, gain, order, 0,
                                                            eFilterType.Treble);
        }

        /// <summary>
        /// Builds a loudness contour object and plots its own filters list as a composite curve,
        /// instead of sweeping it as a single filter.
        /// </summary>
        private List<Point> GetPhysicalLoudnessFilterCurve(double gain)
        {
            Loudness loudness = new Loudness(Loudness.eContour.MPX_CUSTOM, 1, gain);
            return this.GetPhysicalCompositeCurve(loudness.filters);
        }


        /// <summary>
        /// Samples one filter from frequencyMin up to, but not including, frequencyMax. The filter
        /// object is built once and re-evaluated at each frequency. A non-positive frequencyMin
        /// returns an empty list, since multiplying zero by the step would never advance the loop.
        /// </summary>
        private static List<Point> GetPhysicalSingleFilterCurve(double frequencyMax, double frequencyMin,
                                                             double gainMax, double gainMin,
                                                             double centerFrequency, double gain, eSlope order, double q,
                                                             eFilterType filterType)
        {
            List<Point> pts = new List<Point>();
            if (frequencyMin > 0)
            {
                sFilter sFilt = GetSFilter(centerFrequency, gain, order, q, filterType);
                int size = (int)order;
                for (double freq = frequencyMin; freq < frequencyMax; )
                {
                    double X = freq;
                    double Y = GetFilterHComplex(sFilt, freq, centerFrequency, size).LogMag;
                    pts.Add(new Point(X, Y));

                    // Parametric and notch curves use the finer step, so narrow high-Q peaks and
                    // dips are sampled about ten times more densely.
                    if (filterType == eFilterType.Parametric ||
                            filterType == eFilterType.Notch)
                    {
                        freq = freq * _ParticularSmallFrequencyStep;
                    }
                    else
                    {
                        freq = freq * _ParticularFrequencyStep;
                    }
                }
            }

            return pts;
        }


        /// <summary>
        /// Maps X from Hz to the normalized axis and treats Y by range: points inside the gain
        /// window are kept, points above GainMax are kept with Y fixed at 25, and points below
        /// GainMin are dropped. The result can therefore be shorter than the input. A null input
        /// gives an empty list.
        /// </summary>
        private List<Point> NormalizePhysicalCurve(List<Point> phyCompCurve)
        {
            List<Point> normalizedCurve = new List<Point>();
            if (phyCompCurve != null)
            {
                foreach (Point phyPoint in phyCompCurve)
                {
                    if (phyPoint.Y >= GainMin && phyPoint.Y <= GainMax)
                    {
                        normalizedCurve.Add(new Point(ConvertFrequencyPhysicalToNormalized(phyPoint.X), phyPoint.Y));
                    }
                    else if (phyPoint.Y > GainMax)
                    {
                        normalizedCurve.Add(new Point(ConvertFrequencyPhysicalToNormalized(phyPoint.X), 25));
                    }
                }
            }
            return normalizedCurve;
        }

        /// <summary>
        /// Settings holder for one stage of a composite curve; bypassed entries add nothing to the
        /// product.
        /// </summary>
        public class Filter
        {
            public double CenterFrequency { get; set; }
            public double Gain { get; set; }
            public double Q { get; set; }
            public bool IsBypassed { get; set; }
            public eFilterType FilterType { get; set; }
            public eSlope Order { get; set; }
        }
        
        /// <summary>
        /// The order of the list does not change the result, because the stage responses are
        /// multiplied.
        /// </summary>
        public List<Point> GetCompositeFilterCurve(List<Filter> filters)
        {
            List<Point> compositeCurve = this.GetPhysicalCompositeCurve(filters);
            return NormalizePhysicalCurve(compositeCurve);
        }

        /// <summary>
        /// Uses the coarse 1% step for all filter types. At each frequency it starts from unity,
        /// multiplies in the complex response of each active filter, and takes the log magnitude of
        /// the product. An empty or fully bypassed list therefore yields the log magnitude of 1 at
        /// every point. Filter objects are rebuilt for every frequency.
        /// </summary>
        private List<Point> GetPhysicalCompositeCurve(List<Filter> filters)
        {
            List<Point> pts = new List<Point>();
            if (FrequencyMin > 0)
            {
                for (double freq = this.FrequencyMin; freq < this.FrequencyMax; freq = freq * _ParticularFrequencyStep)
                {
                    Complex particularHComp = new Complex(1, 0);
                    foreach (Filter filter in filters)
                    {
                        if (!filter.IsBypassed)
                        {
                            sFilter sFilt = GetSFilter(filter.CenterFrequency, filter.Gain, filter.Order, filter.Q, filter.FilterType);
                            // Loudness stages whose built filter has a frequency of zero are
                            // skipped; every other active type is always included.
                            if (filter.FilterType != eFilterType.Loudness || sFilt.Freq != 0)
                            {
                                int numOfSecs = (int)filter.Order;
                                // Passes sFilt.Freq rather than filter.CenterFrequency, so the
                                // frequency the filter object already holds is applied again.
                                Complex hComp = GetFilterHComplex(sFilt, freq, sFilt.Freq, numOfSecs);
                                particularHComp *= hComp;
                            }
                        }
                    }
                    double X = freq;
                    double Y = particularHComp.LogMag;

                    pts.Add(new Point(X, Y));
                }
            }
            return pts;
        }

        #endregion

        #region Single Filters

        /// <summary>
        /// Each method in this region pairs a physical sweep with NormalizePhysicalCurve, so all of
        /// them return normalized X values and gain-limited Y values.
        /// </summary>
        public List<Point> GetHighPassFilterCurve(double centerFrequency, eSlope order)
        {
            List<Point> rawCurve = GetPhysicalHighPassFilterCurve(centerFrequency, order);
            return NormalizePhysicalCurve(rawCurve);
        }

        public List<Point> GetLowPassFilterCurve(double centerFrequency, eSlope order)
        {
            List<Point> rawCurve = GetPhysicalLowPassFilterCurve(centerFrequency, order);
            return NormalizePhysicalCurve(rawCurve);
        }

        public List<Point> GetLowPassBesselFilterCurve(double centerFrequency, eSlope order)
        {
            List<Point> rawCurve = GetPhysicalLowPassBesselFilterCurve(centerFrequency, order);
            return NormalizePhysicalCurve(rawCurve);
        }

        public List<Point> GetHighPassBesselFilterCurve(double centerFrequency, eSlope order)
        {
            List<Point> rawCurve = GetPhysicalHighPassBesselFilterCurve(centerFrequency, order);
            return NormalizePhysicalCurve(rawCurve);
        }

        public List<Point> GetLowPassLRFilterCurve(double centerFrequency, eSlope order)
        {
            List<Point> rawCurve = GetPhysicalLowPassLRFilterCurve(centerFrequency, order);
            return NormalizePhysicalCurve(rawCurve);
        }

        public List<Point> GetHightPassLRFilterCurve(double centerFrequency, eSlope order)
        {
            List<Point> rawCurve = GetPhysicalHighPassLRFilterCurve(centerFrequency, order);
            return NormalizePhysicalCurve(rawCurve);
        }

        public List<Point> GetBassFilterCurve(double centerFrequency, double gain, eSlope order)
        {
            List<Point> rawCurve = GetPhysicalBassFilterCurve(centerFrequency, gain, order);
            return NormalizePhysicalCurve(rawCurve);
        }

        public List<Point> GetTrebleFilterCurve(double centerFrequency, double gain, eSlope order)
        {
            List<Point> rawCurve = GetPhysicalTrebleFilterCurve(centerFrequency, gain, order);
            return NormalizePhysicalCurve(rawCurve);
        }

        /// <summary>
        /// Uses the 0.1% sweep step, giving roughly ten times as many points as the pass and
        /// shelving curves over the same range.
        /// </summary>
        public List<Point> GetParametricFilterCurve(double centerFrequency, double gain, double Q)
        {
            List<Point> rawCurve = GetPhysicalParametricFilterCurve(centerFrequency, gain, Q);
            return NormalizePhysicalCurve(rawCurve);
        }

        public List<Point> GetNotchCurve(double centerFrequency, double gain, double Q)
        {
            List<Point> rawCurve = GetPhysicalNotchFilterCurve(centerFrequency, gain, Q);
            return NormalizePhysicalCurve(rawCurve);
        }

        /// <summary>
        /// Depends only on gain; the frequencies come from the contour's own filters.
        /// </summary>
        public List<Point> GetLoudnessFilterCurve(double gain)
        {
            List<Point> rawCurve = GetPhysicalLoudnessFilterCurve(gain);
            return NormalizePhysicalCurve(rawCurve);
        }

        #endregion

        #region get s-Filter

        /// <summary>
        /// Chooses the sFilter subclass by type. Butterworth, Bessel and Linkwitz-Riley pass
        /// filters and shelving filters use the order as their size, parametric and notch use gain
        /// and Q, and loudness uses only gain. Any other type falls back to a Butterworth
        /// high-pass. A Bessel order above eight throws when its coefficients are computed.
        /// </summary>
        private static sFilter GetSFilter(double centerFrequency, double gain, eSlope order, double q, eFilterType filterType)
        {
            sFilter sFilt = null;
            int size = (int)order;
            switch (filterType)
            {
                case eFilterType.LowPass:
                case eFilterType.HighPass:
                    sFilt = new FilterButterworth(centerFrequency, filterType, size);
                    break;
                case eFilterType.LowPassBessel:
                case eFilterType.HighPassBessel:
                    sFilt = new FilterBessel(centerFrequency, filterType, size);
                    break;
                case eFilterType.LowPass_LinkwitzRiley:
                case eFilterType.HighPass_LinkwitzRiley:
                    sFilt = new FilterLinkwitzRiley(centerFrequency, filterType, size);
                    break;
                case eFilterType.Bass:
                case eFilterType.Treble:
                    sFilt = new FilterShelving(centerFrequency, gain, filterType, size);
                    break;
                case eFilterType.Parametric:
                    sFilt = new Parametric(centerFrequency, gain, q);
                    break;
                case eFilterType.Notch:
                    sFilt = new Notch(centerFrequency, gain, q);
                    break;
                case eFilterType.Loudness:
                    sFilt = new Loudness(Loudness.eContour.MPX_CUSTOM, 1, gain);
                    break;
                default:
                    sFilt = new FilterButterworth(centerFrequency, eFilterType.HighPass, size);
                    break;
            }
            return sFilt;
        }

        private static Complex GetFilterHComplex(sFilter filt, double particularFrequency, double centerFrequency, int order)
        {
            Complex hComp = new Complex(1, 0);
            // Assigning Freq runs the sFilter setter, which accepts only values strictly between
            // 20 and 20000 and then recomputes wo and the coefficients; other values leave the
            // filter's frequency unchanged. This happens at every sampled frequency.
            filt.Freq = centerFrequency;
            // Parametric, loudness and notch filters are evaluated as analog transfer functions at
            // s = j·2πf. The others use the digital second-order-section response at the sample
            // rate held by sFilter.
            if (filt.Type == eFilterType.Parametric || filt.Type == eFilterType.Loudness || filt.Type == eFilterType.Notch)
            {
                Complex jw = 2 * Math.PI * particularFrequency * (new Complex(0, 1));
                hComp = filt.H(jw);
            }
            else
            {
                hComp = filt.CalculateComplexFreqResponse(particularFrequency);
            }
            return hComp;
        }

        #endregion

        #region Parametric filter Dial / fader

        /// <summary>
        /// Places the two grabber points half of 1/q decades on either side of the centre; for
        /// example, a 1000 Hz centre with q = 1 gives about 316 Hz and 3162 Hz. Each point takes
        /// the filter's response at that frequency as Y and is then normalized, so a point outside
        /// the gain window is pinned or dropped.
        /// </summary>
        public List<Point> GetParametricFilterGraberValues(double centerFrequency, double gain, double q, eFilterType filterType)
        {
            List<Point> pts = new List<Point>();
            Point pt1 = new Point();
            Point pt2 = new Point();
            // Linear amplitude of the gain magnitude, e.g. 6 gives about 1.995; for types other
            // than parametric, the log magnitude is divided by it.
            double absGain = Math.Pow(10,Math.Abs(gain)/20);
            sFilter sFilt = GetSFilter(centerFrequency, gain, eSlope._6, q, filterType);            
            double freqQmin1 = Math.Pow(10, Math.Log10(centerFrequency) - (1/q)/2);
            double freqQplus1 = Math.Pow(10, Math.Log10(centerFrequency) + (1/q)/2);
            double yValue1;
            double yValue2;
            if (filterType == eFilterType.Parametric)
            {
                yValue1 = sFilt.Hf(freqQmin1).LogMag;
                yValue2 = sFilt.Hf(freqQplus1).LogMag;
            }
            else
            {
                yValue1 = sFilt.Hf(freqQmin1).LogMag/absGain;
                yValue2 = sFilt.Hf(freqQplus1).LogMag/absGain;
            }
            pt1.X = freqQmin1;
            pt1.Y = yValue1;
            pt2.X = freqQplus1;
            pt2.Y = yValue2;

            pts.Add(pt1);
            pts.Add(pt2);

            return NormalizePhysicalCurve(pts);
        }

        /// <summary>
        /// Inverts the grabber placement: on either side it computes 1 / (2 × the decade distance
        /// between handle and centre). The 316 Hz handle of a 1000 Hz centre therefore gives 1 / (2
        /// × 0.5) = 1. Results of 1 or more are rounded to one decimal, and smaller ones keep full
        /// precision. A handle at the centre frequency divides by zero and yields infinity.
        /// </summary>
        public double GetParametricFilterQValue(double centerFrequency, double qFrequency, eGrabberType grabberType)
        {
            double retValue = 1;
            if (grabberType == eGrabberType.Left)
            {
                retValue = (2 / (-Math.Log10(qFrequency) + Math.Log10(centerFrequency)))/2;
            }
            else
            {
                retValue = (2 / (Math.Log10(qFrequency) - Math.Log10(centerFrequency)))/2;
            }
            retValue = retValue/2;
            if (retValue >= 1)
            {
                retValue = Math.Round(retValue, 1);
            }
            return retValue;
        }

        #endregion
    }
}
