using System;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    public class FilterBessel : sFilter
    {
        #region Bessel parameters
        private class BesselParams
        {
            public static readonly int MaxOrder = 8;

            public static readonly Complex[] PoleTable =
            {
                new Complex() { Re = -1.0000000000000000, Im = 0.0000000000000000 },
                new Complex() { Re = -0.8660254037844386, Im = -0.500000000000000 },         
                new Complex() { Re = -0.8660254037844386, Im = 0.5 },           
                new Complex() { Re = -0.7456403858480767, Im = 0.7113666249728353 }, 
                new Complex() { Re = -0.7456403858480767, Im = -0.7113666249728353 },
                new Complex() { Re = -0.9416000265332067, Im = 0.0000000000000000 }, 
                new Complex() { Re = -0.9047587967882450, Im = 0.27091873300387465 }, 
                new Complex() { Re = -0.9047587967882450, Im = -0.27091873300387465 },
                new Complex() { Re = -0.6572111716718829, Im = 0.8301614350048734 }, 
                new Complex() { Re = -0.6572111716718829, Im = -0.8301614350048734 },
                new Complex() { Re = -0.5905759446119192, Im = 0.9072067564574550 }, 
                new Complex() { Re = -0.5905759446119192, Im = -.9072067564574550 }, 
                new Complex() { Re = -0.8515536193688396, Im = 0.4427174639443327 }, 
                new Complex() { Re = -0.8515536193688396, Im = -0.4427174639443327 },
                new Complex() { Re = -0.9264420773877602, Im = 0.0000000000000000 }, 
                new Complex() { Re = -0.5385526816693109, Im = 0.9616876881954277 }, 
                new Complex() { Re = -0.5385526816693109, Im = -0.9616876881954277 }, 
                new Complex() { Re = -0.7996541858328289, Im = 0.5621717346937318 }, 
                new Complex() { Re = -0.7996541858328289, Im = -0.5621717346937318 },
                new Complex() { Re = -0.9093906830472271, Im = 0.1856964396793047 }, 
                new Complex() { Re = -0.9093906830472271, Im = -0.1856964396793047 },
                new Complex() { Re = -0.4966917256672317, Im = 1.0025085084544203 }, 
                new Complex() { Re = -0.4966917256672317, Im = -1.0025085084544203 },
                new Complex() { Re = -0.7527355434093215, Im = 0.6504696305522550 }, 
                new Complex() { Re = -0.7527355434093215, Im = -0.6504696305522550 }, 
                new Complex() { Re = -0.8800029341523374, Im = 0.32166527623077396 }, 
                new Complex() { Re = -0.8800029341523374, Im = -0.32166527623077396 },
                new Complex() { Re = -0.9194871556490290, Im = 0.0000000000000000 }, 
                new Complex() { Re = -0.4621740412532122, Im = 1.0343886811269010 }, 
                new Complex() { Re = -0.4621740412532122, Im = -1.0343886811269010 },
                new Complex() { Re = -0.71113818084854, Im = 0.7186517314108402 }, 
                new Complex() { Re = -0.71113818084854, Im = -0.7186517314108402 },
                new Complex() { Re = -0.8473250802359334, Im = 0.4259017538272935 }, 
                new Complex() { Re = -0.8473250802359334, Im = -0.4259017538272935 },
                new Complex() { Re = -0.9096831546652910, Im = 0.1412437976671423 }, 
                new Complex() { Re = -0.9096831546652910, Im = -0.1412437976671423 }, 
            };

            public static readonly bool AlignCutoffs = true;

            public static readonly double[] CutoffTable =
            {
                1.0000000000000002,
                0.7861513777574237,
                0.7118902656243963,
                0.6603751847994895,
                0.6166757925713837,
                0.5786803921644704,
                0.5458943994333793,
                0.5176276353620411
            };
        }
        #endregion Bessel Parameters struct

        public FilterBessel(double freq, eFilterType type, int order)
            : base(order)
        {
            if (type == eFilterType.HighPassBessel || type == eFilterType.LowPassBessel)
            {
                m_type = type;
            }
            else
            {
                throw new InvalidOperationException("Filter type must be Lowpass or Highpass");
            }
            m_freq = freq;            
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
                if (value == eFilterType.LowPassBessel || value == eFilterType.HighPassBessel)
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
            int numP = order; // num of poles to be transformed in digital poles. if the poles are at infinity, this should be 0.

            // Loads the analog lowpass prototype with parameters.
            // Observe that this routine will not need the coefficients as in
            // classical A/C designs. Besides that, there will be no reference
            // to a type array.

            // options will determine what variable we'll have to use to calculate the gain at fc later on.
            // By default, we'll use wps.

            //Compute poles of our lowpass analog prototype
            Complex[] analogPrototypePoles = CalculateBesselPoles();

            double fc; // cutoff aligned with the Bessel cutoff table
            if (m_type == eFilterType.LowPassBessel)
            {
                fc = (sampleRate / Math.PI) * Math.Atan(Math.Tan(Math.PI * m_freq / sampleRate) / FilterBessel.BesselParams.CutoffTable[order - 1]);
            }
            else
            {
                fc = (sampleRate / Math.PI) * Math.Atan(Math.Tan(Math.PI * m_freq / sampleRate) * FilterBessel.BesselParams.CutoffTable[order - 1]);
            }

            wps = Math.Tan(Math.PI * fc / sampleRate);
            if (m_type == eFilterType.LowPassBessel)
            {
                for (int i = 0; i < order; i++)
                {
                    analogPrototypePoles[i] *= wps;
                }

                //zeros become poles at infinity, at fp = 0; sign is not important.
                numZ = 0;
                fp = Math.Pow(wps, order);
            }
            else
            {
                for (int i = 0; i < order; i++)
                {
                    analogPrototypePoles[i] = wps / analogPrototypePoles[i];
                }
            }
            // Bilinear transform to convert to digital coefficients.
            CalculateBilinearTransform(zp, analogPrototypePoles, fp, ref pd, ref zd, ref kd, numP, numZ);

            // Calculate the digital coefficients.
            ConvertToSOS(pd, zd, kd);
        }

        private Complex[] CalculateBesselPoles()
        {
            if (order > FilterBessel.BesselParams.MaxOrder)
            {
                throw new InvalidOperationException( "Max supported Bessel order exceeded");
            }
            Complex[] pole = new Complex[order];
            Array.Copy(FilterBessel.BesselParams.PoleTable, order * (order - 1) / 2, pole, 0, order);

            return pole;
        }
    }
}
