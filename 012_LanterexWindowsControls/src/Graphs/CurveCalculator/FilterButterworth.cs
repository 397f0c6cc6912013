using System;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    public class FilterButterworth : sFilter
    {
        public FilterButterworth(double freq, eFilterType type, int order)
            : base(order)
        {
            if (type == eFilterType.HighPass || type == eFilterType.LowPass)
            {            
                m_type = type;
            }
            else
            {
                throw new InvalidOperationException("Filter type must be Lowpass or Highpass");
            }
            m_freq = freq;
            Order = order;
            calcCoeffs();
        }

        public override eFilterType Type
        {
            get
            {
                return (eFilterType)m_type;
            }
            set
            {
                if (value == eFilterType.LowPass || value == eFilterType.HighPass)
                {
                    m_type = value;
                    calcCoeffs();
                }
                else
                {
                    throw new InvalidOperationException("Filter type must be Lowpass or Highpass");
                }
            }
        }

        protected override void calcCoeffs()
        {
            Complex[] zd = new Complex[order]; // zeros and poles after bilinear transformation
            Complex[] pd = new Complex[order];
            Complex[] zp = new Complex[order]; // zeros and poles in analog lowpass prototype
            double wps; // pre-warped frequency
            double kd = 1; // digital (or analog) filter gain
            double fp = 1; // should be 1 if the poles have to be used.
            int numZ = order; // num of zeros to be transformed in digital zero.
            int numP = Order;// num of poles to be transformed in digital poles. if the poles are at infinity, this should be 0.

            // Loads the analog lowpass prototype with parameters.
            // Observe that this routine will not need the coefficients as in
            // classical A/C designs. Besides that, there will be no reference
            // to a type array.

            // options will determine what variable we'll have to use to calculate the gain at fc later on.
            // By default, we'll use wps.
            wps = Math.Tan(Math.PI * m_freq / sampleRate);

            //Compute poles of our lowpass analog prototype
            Complex[] analogPrototypePoles = CalculateButterworthPoles(Order);
            if (m_type == eFilterType.LowPass)
            {
                for (int i = 0; i < Order; i++)
                {
                    analogPrototypePoles[i] *= wps;
                }

                //zeros become poles at infinity, at fp = 0; sign is not important.
                numZ = 0; // no zero needs to be transformed into digital zeros.
                fp = Math.Pow(wps, Order);
            }
            else
            {
                for (int i = 0; i < Order; i++)
                {
                    analogPrototypePoles[i] = wps / analogPrototypePoles[i];
                }
            }

            // Bilinear transform to convert to digital coefficients.
            CalculateBilinearTransform(zp, analogPrototypePoles, fp, ref pd, ref zd, ref kd, numP, numZ);

            // Calculate the digital coefficients.
            ConvertToSOS(pd, zd, kd);
        }

    }
}
