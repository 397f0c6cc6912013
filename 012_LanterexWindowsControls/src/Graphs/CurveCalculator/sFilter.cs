using System;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    public abstract class sFilter
    {
        #region Members
        protected double m_freq;
        protected eFilterType m_type;
        protected double m_nSections = 1, m_coeffSize = 3;
        protected bool m_bEnable = true;

        public double Freq
        {
            get { return m_freq; }
            set
            {
                if ((value > 20) && (value < 20000))
                {
                    m_freq = value;

                    wo = m_freq * 2.0 * Math.PI;

                    calcCoeffs();
                }
            }
        }

        public bool Enable
        {
            get { return m_bEnable; }
            set
            {
                m_bEnable = value;
            }
        }

        public virtual eFilterType Type
        {
            get { return m_type; }
            set { throw new InvalidOperationException("This filter's type cannot be changed."); }
        }

        public int Order
        {
            get { return order; }
            set
            {
                if (order != value)
                {
                    order = value;
                    m_nSections = (order + 1) / 2;
                    m_coeffSize = 3 * m_nSections;

                    a = new double[3 * ((order + 1) / 2)];
                    b = new double[3 * ((order + 1) / 2)];
                }
            }
        }
        #endregion Members

        #region Properties
        protected double sampleRate = 48000;

        protected double wo;
        protected int order;
        /// <summary>
        /// This array will store the denominator coefficients in SOS format. the order of this array will be :
        /// a[0] = a0 of section 1. a[1] = a1 of section 1. a[2] = a2 of section 1. 
        /// a[3] = a0 of section 2. a[4] = a1 of section 2. a[5] = a2 of section 2 and so on.
        /// There will be 3 * (order+1) / 2 coefficients. (rounded to the lower integer).
        /// </summary>
        protected double[] a;

        /// <summary>
        /// This array will store the numerator coefficients in SOS format. the order of this array will be :
        /// coeff[0] = b0 of section 1. coeff[1] = b1 of section 1. coeff[2] = b2 of section 1. 
        /// coeff[3] = b0 of section 2. coeff[4] = b1 of section 2. coeff[5] = b2 of section 2 and so on.
        /// There will be 3 * (order+1) / 2 coefficients. (rounded to the lower integer).
        /// </summary>
        protected double[] b;

        #endregion Properties

        #region ctor
        public sFilter(int order)
        {
            m_nSections = (order + 1) / 2;
            m_coeffSize = 3 * m_nSections;
            Order = order;
        }
        #endregion ctor

        #region accessors

        public Complex Hf(double f)
        {
            return Hjw(2 * Math.PI * f);
        }

        public Complex Hjw(double w)
        {
            Complex jw = w * new Complex(0, 1);
            return H(jw);
        }

        public virtual Complex H(Complex s)
        {
            return new Complex(0, 1);
        }
        #endregion accessors

        #region modifiers

        protected abstract void calcCoeffs();

        public virtual Complex[] CalculateButterworthPoles(int order)
        {
            Complex[] analogPrototypePoles = new Complex[order];

            // Calculate the coefficitients using
            // a simple transformation from the S-plane to the Unit Circle
            // NOTE: If severe correction of coefficients is deemed necessary
            //       the formula can be easily modified to store them as
            //       complex quantities.

            for (int i = 0; i < order / 2; i++)
            {
                analogPrototypePoles[2 * i].Re = Math.Cos(((order + 1 + 2 * i) * Math.PI) / (2 * order));
                analogPrototypePoles[2 * i].Im = Math.Sin(((order + 1 + 2 * i) * Math.PI) / (2 * order));
                analogPrototypePoles[2 * i + 1].Re = analogPrototypePoles[2 * i].Re;
                analogPrototypePoles[2 * i + 1].Im = -analogPrototypePoles[2 * i].Im;
            }
            if (order % 2 != 0)
            {
                analogPrototypePoles[order - 1].Re = -1;
            }
            return analogPrototypePoles;
        }

        public virtual Complex CalculateComplexFreqResponse(double freq)
        {
            // H(w) is complex. Magnitude and angle can be calculated very easily using
            // complex ops. 

            // Exact value = N(f).real / D(f).real + j(N(f).imaginary / D(f).imaginary). Complex ops should
            // be used. If the filter can create large gains at different 
            // set of frequencies causing the imaginary and the real part
            // to cancel out to create a low value, it is best to use two
            // diff numerators for real and imaginary part

            Complex z_inv = new Complex(Math.Cos(2 * Math.PI * freq / sampleRate), -Math.Sin(2 * Math.PI * freq / sampleRate));
            Complex z_inv_sqr = z_inv * z_inv;
            Complex N = new Complex(1, 0);
            for (int i = 0; i < m_nSections; i++)
            {
                N *= (b[3 * i + 0] + b[3 * i + 1] * z_inv + b[3 * i + 2] * z_inv_sqr) / (1 + a[3 * i + 1] * z_inv + a[3 * i + 2] * z_inv_sqr);
            }
            return N;
        }

        protected void CalculateBilinearTransform(Complex[] analogZeros, Complex[] analogPrototypePoles, double cutoffFreq,
                                                    ref Complex[] digitalZeros, ref Complex[] digitalPoles,
                                                    ref double anaDigiGain, int numOfAnalogPoles, int numOfZeros)
        {
            Complex numeratorProduct = new Complex(1, 0);
            Complex denominatorProduct = new Complex(1, 0);

            for (int i = 0; i < numOfAnalogPoles; i++)
            {
                // (1+s)/(1-s) if order is even.
                // if order is odd, the last pole is at 1, so its */9digital counterpoart
                // is at infinity. Special case.
                digitalPoles[i] = (1 + analogPrototypePoles[i]) / (1 - analogPrototypePoles[i]);
            }

            for (int i = 0; i < numOfZeros; i++)
            {
                // (1+s)/(1-s) if order is even.
                // if order is odd, the last pole is at 1, so its */9digital counterpoart
                // is at infinity. Special case.
                digitalZeros[i] = (1 + analogZeros[i]) / (1 - analogZeros[i]);
            }
            //these are the zeros at infinity. a total of numOfAnalogPoles - numOfZeros, since they shouldn't be more than the poles.
            for (int i = numOfZeros; i < numOfAnalogPoles; i++)
            {
                // Bilinear transform: t = (1+s)/(1-s). At s = infinity (pole at infinity), 
                // t = (1+infinity)/(1-infinity) = -1.Therefore (-1, 0j).
                digitalZeros[i].Re = -1;
                digitalZeros[i].Im = 0.0;
            }

            //determine gain (k) to keep gain at center frequency = 0dB
            for (int i = 0; i < numOfZeros; i++)
            {
                numeratorProduct *= (1 - analogZeros[i]);
            }
            for (int i = 0; i < numOfAnalogPoles; i++)
            {
                denominatorProduct *= (1 - analogPrototypePoles[i]);
            }
            anaDigiGain = cutoffFreq * (numeratorProduct / denominatorProduct).Re;
        }

        /// <summary>
        /// Converts the output of Bilinear Transform, i.e. digital zeros, poles and gain into second order sections.
        /// </summary>
        /// <param name="zd">Zeros after Bilinear Transform</param>
        /// <param name="pd">Poles after Bilinear Transform</param>
        /// <param name="kd">Analog to Digital Gain after Bilnear Transform</param>
        protected void ConvertToSOS(Complex[] zd, Complex[] pd, double kd)
        {
            // calculate the gain for each second order section
            kd = Math.Sign(kd) * Math.Pow(Math.Abs(kd), (double)(1.0 / Math.Ceiling(Order / 2.0)));

            Complex[] den, num;
            int j = 0;
            int i = 0;
            for (; i + 1 < 2 * (Order / 2); i = i + 2)
            {

                den = poly(pd, i, 2);
                num = poly(zd, i, 2);
                // store the coefficients
                for (int k = 0; k < 3; k++)
                {
                    b[3 * j + k] = kd * num[k].Re;
                    a[3 * j + k] = den[k].Re;
                }
                j++;
            }
            if (Order % 2 != 0)
            {
                den = poly(pd, i, 1);
                num = poly(zd, i, 1);
                // store the coefficients
                for (int k = 0; k < 2; k++)
                {
                    b[3 * j + k] = kd * num[k].Re;
                    a[3 * j + k] = den[k].Re;
                }
            }
        }
        /// <summary>
        /// Private function for calculating quadratic factors from complex conjugate pairs of roots
        /// </summary>
        /// <param name="x">The complex conjugate roots</param>
        /// <param name="off">the offset at which poly must start taking the roots. This is used since we wont take the roots one after the other.
        /// Instead of x[0], x[1]. x[2], x[3] et... we'll take x[0], x[2], x[4] et...
        /// </param>
        /// <param name="N">No of complex conjugate pairs to convert to quadratic factors.
        /// </param>
        /// <returns>
        /// The coefficients of the quadratic factors
        /// </returns>

        private Complex[] poly(Complex[] x, int off, int N)
        {
            Complex[] y = new Complex[N + 1];

            y[0].Re = 1;

            for (int i = 0; i < N; i++)
            {
                for (int j = N; j > 0; j--)
                {
                    y[j] = y[j] - (x[i + off] * y[j - 1]);
                }
            }
            return y;
        }
        #endregion modifiers
    }
}
