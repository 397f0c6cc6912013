/*
 * Computes the coefficients behind frequency-response curves: a Linkwitz-Riley crossover, Bass and
 * Treble shelves, a parametric bell, a notch variant of the bell and a loudness curve made from
 * two bells. The crossover and the shelves prewarp their corner with tan(π·freq/sampleRate), place
 * poles and zeros, and pass them to the inherited CalculateBilinearTransform and ConvertToSOS. The
 * bells fill the six coefficients of an analog second-order section directly from wo = 2π·freq.
 * The filter setters end by calling calcCoeffs, so the coefficients follow the last assignment;
 * Loudness's setters call SetFiltersUp, which sets the gains of its two bells from a table keyed
 * on the loudness gain.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
	/// <summary>
	/// A low-pass or high-pass Linkwitz-Riley filter. It duplicates every root of a Butterworth
	/// design of order Order/2, so the result is the Butterworth response squared. Only the two
	/// LinkwitzRiley types are accepted, both here and in Type.
	/// </summary>
	public class FilterLinkwitzRiley : sFilter
	{
		#region Constructor
		public FilterLinkwitzRiley(double freq, eFilterType type, int order)
			: base(order)
		{
			// A rejected type throws before m_freq is stored or calcCoeffs runs.
			if (type == eFilterType.HighPass_LinkwitzRiley || type == eFilterType.LowPass_LinkwitzRiley)
			{
				m_type = type;
			}
			else
			{
				throw new System.InvalidOperationException("Filter type must be Lowpass or Highpass");
			}

			m_freq = freq;

			// Runs last because calcCoeffs reads m_type, m_freq and Order, and all of them are set
			// by this point.
			calcCoeffs();
		}
		#endregion

		#region Overridden Member Functions
		public override eFilterType Type
		{
			get { return m_type; }
			set
			{
				if (value == eFilterType.LowPass_LinkwitzRiley || value == eFilterType.HighPass_LinkwitzRiley)
				{
					m_type = value;
					// Switching between low-pass and high-pass rebuilds every coefficient at once;
					// the frequency stays as it was.
					calcCoeffs();
				}
				else
				{
					throw new System.InvalidOperationException("Filter type must be Lowpass or Highpass");
				}
			}
		}
		#endregion

		#region Functions & Methods
		/// <summary>
		/// Builds a Butterworth design of order Order/2, copies its roots into the upper half of N
		/// and D so that each root appears twice, squares the scale and converts the result to
		/// second-order sections.
		/// </summary>
		protected override void calcCoeffs()
		{
			Complex[] N = new Complex[Order];
			Complex[] D = new Complex[Order];

			double scalarD = 1.0;
			double scalarN = 1.0;

			int m = Order / 2;/////4  ORDER's 1/2 = 2x(2nd order butterworth)
			// butter is left at default Complex values and is passed as the first root set to the
			// bilinear transform.
			Complex[] butter = new Complex[m];///////////(-1.111 +or-  j1.111)(-.454 +or- j.454)

			int deg_b = m;
			int deg_a = m;

			// Prewarps the corner for the bilinear transform. For m_freq/sampleRate = 1/48 (1 kHz
			// at 48 kHz), warped = tan(π/48) ≈ 0.0655; as the ratio nears 0.5 the tangent grows
			// without bound.
			double warped = Math.Tan(Math.PI * m_freq / sampleRate);
			// Unit-cutoff Butterworth poles of order m; for Order 4 these are the two poles of a
			// second-order design.
			Complex[] s = CalculateButterworthPoles(m);///array of s
			if (m_type == eFilterType.LowPass_LinkwitzRiley)
			{
				// Low-pass: scaling each unit pole by warped moves the cutoff to the prewarped
				// frequency.
				for (int i = 0; i < m; i++)
				{
					s[i] *= warped;
				}
				// Only the low-pass branch changes a degree, and it drops deg_a to 0; deg_b stays
				// at m in both branches.
				deg_a = 0;
				// With m = 2 and warped ≈ 0.0655, scalarN ≈ 0.0043.
				scalarN = Math.Pow(warped, m);
			}
			else
			{
				for (int i = 0; i < m; i++)
				{
					// High-pass: warped / s[i] applies the low-pass-to-high-pass substitution s →
					// warped/s to each pole; scalarN stays 1.
					s[i] = warped / s[i];
				}
			}
			// D, N and scalarD come back through the ref arguments and are used by the steps
			// below.
			CalculateBilinearTransform(butter, s, scalarN, ref D, ref N, ref scalarD, deg_b, deg_a);

			// Copies slot i into slot Order-1-i for the lower half. With Order 4, slot 3 takes
			// slot 0 and slot 2 takes slot 1, so each root of the half-order design appears twice.
			for (int i = 0; i < Order / 2; i++)
			{
				N[Order - i - 1] = N[i];
				D[Order - i - 1] = D[i];
			}
			// Cascading the same design twice multiplies its gain constant by itself, so scalarD
			// is squared to match the doubled roots.
			scalarD *= scalarD;

			ConvertToSOS(D, N, scalarD);
		}
		#endregion
	}

	/*!
	 *	@class FilterShelving
	 *	@brief Base filter class for a Shelving filter
	 *
	 *	FilterShelving is a class inherited from sFilter that allows
	 *	the user to set & use a Shelving Filter.
	 */
	public class FilterShelving : sFilter
	{
		#region Member Variable
		/*!
		 *	@var m_gain
		 *	@brief Stores the filter's gain in db
		 *
		 *	m_gain is a double that's used to store the filter's gain
		 *	in terms of db and is used to set the overall filter's
		 *	response.
		 */
		private double m_gain;
		/*! 
		 *	@var Vo
		 *	@brief Stores the converted gain
		 *
		 *	Vo is a double that stores the converted gain value
		 *	that can be used when calculating the amplitude response
		 *	of this filter.
		 */
		private double Vo = 1.0F;
		#endregion

        #region Constructor
        /*!
		 *	@fn FilterShelving(double freq, double gain, eFilterType type, int order)
		 *	@brief Constructor for the FilterShelving class
		 *	
		 *	@param freq The normalized frequency of the filter
		 *	@param gain The overall gain of the filter in Decibel
		 *	@param type The type of filter that should be constructed
		 *	@param order The order of the system that should be constructed
		 *
		 *	This function defines the characteristics of the filter itself
		 *	through a series of data structures and inputs in order to appropriately
		 *	distibute the data needed in order to manipulate or calculate
		 *	possible options and their appropriate outputs
		 */
		public FilterShelving(double freq, double gain, eFilterType type, int order)
			: base(order)
		{
			// Bass selects the low shelf and Treble the high shelf in calcCoeffs; any other type
			// throws before any field is set.
			if (type == eFilterType.Bass || type == eFilterType.Treble)
			{
				m_type = type;
			}
			else
			{
				throw new System.InvalidOperationException("Filter type must be LFShelving or HFShelving");
			}

			m_freq = freq;
			// Stores the field directly, so Vo keeps its initial 1.0 here; calcCoeffs converts
			// Gain to a linear value itself.
			m_gain = gain;

			calcCoeffs();
		}
        #endregion

        #region Overridden Member Functions
        /*!
		 *	@fn eFilterType Type
		 *	@brief eFilterType Type Accessor
		 *	
		 *	This function returns the filter type (FilterType) and accepts
		 *	user input and sets the FilterType field that stores what type
		 *	of filter will be used
		 */
        public override eFilterType Type
        {
            get { return m_type; }
            set
            {
                if (value == eFilterType.Bass || value == eFilterType.Treble)
                {
                    m_type = value;
                    // Recomputes at once using the stored frequency and gain.
                    calcCoeffs();
                }
                else
                {
                    throw new System.InvalidOperationException("Filter type must be LFShelving or HFShelving");
                }

            }
        }
        #endregion

        #region Member Functions
        /*!
		 *	@fn double Gain
		 *	@brief Decibel gain accessor
		 *
		 *	This function is both an accessor and setter for the overall filter
		 *	decibel gain value, and once set it updates the value so that the
		 *	coefficients are re-calculated
		 */
        public double Gain
        {
            get { return m_gain; }
            set
            {
                m_gain = value;
                // Vo = 10^(dB/20): 6 dB gives ≈ 1.995, −6 dB gives ≈ 0.501 and 0 dB gives exactly
                // 1.
                Vo = Math.Pow(10.0F, m_gain / 20.0F);
                // Runs after m_gain is stored because calcCoeffs reads Gain.
                calcCoeffs();
            }
        }
        #endregion

        #region Overridden Protected Member Functions
        /*!
		 *	@fn void calcCoeffs()
		 *	@brief Function to calculate the coefficients of the filter
		 *	
		 *	This function is an override function that determines how the
		 *	coefficients of the this filter should be calculated, which
		 *	in this case is only needed when parameters or settings are changed
		 */
        protected override void calcCoeffs()
        {
            // N receives the scaled zero-side roots; D and s are handed to the transform by ref
            // and then to ConvertToSOS.
            Complex[] N = new Complex[Order];
            Complex[] D = new Complex[Order];
            Complex[] s = new Complex[Order];

            double scalarD = 1.0F;
            double scalarN = 1.0F;

            double warped = Math.Tan(Math.PI * m_freq / sampleRate);

            //The deg_a and deg_b are used to shift the degrees up or down from the bilinear transform
            //These are mainly used in the high shelf filter, because we cannot shift the degrees
            //down by an order of N. Therefore, we can do so up by an order of N, and then shift the
            //final result back down by an order of N. This maintains the high shelf shape while allowing
            //us to use any type of alorithm we want with the bilinear transform.
            int deg_a = Order;
            int deg_b = Order;

            //Butterworth Poles are converted to shelving poles
            Complex[] butter = CalculateShelfPoles(Order);

            //The gain can be set to a linear scale for the shelves filters.
            double tempGain = Math.Pow(10.0F, Gain / 20.0F);

            // Bass scales the roots in N up by tempGain^(1/(2·Order)) and the poles down by
            // tempGain^(−1/(2·Order)). Because every shelf pole has magnitude 1, the product of
            // |N[i]|/|butter[i]| over all roots is tempGain. With Order 2 and 6 dB, the factors
            // are ≈ 1.189 and ≈ 0.841, each ratio is ≈ 1.414, and the product is ≈ 1.995.
            if (m_type == eFilterType.Bass)
            {
                for (int i = 0; i < Order; i++)
                {
                    //Prewarped poles are inverted and then normalized by the corner frequency
                    N[i] = (-(warped) * butter[i]) * Math.Pow(tempGain, (0.5 / Order));
                    // butter is overwritten in place, so from here on it holds the scaled poles
                    // rather than the unit ones.
                    butter[i] = (-(warped) * butter[i]) * Math.Pow(tempGain, (-0.5 / Order));
                }
            }
            else
            {
                // Treble swaps the exponents, so the product of |N[i]|/|butter[i]| becomes
                // 1/tempGain; for 6 dB that is ≈ 0.501.
                for (int i = 0; i < Order; i++)
                {
                    //Prewarped poles are inverted, then normalized by the corner frequency, and then conjugated
                    N[i] = (-(warped) * butter[i]) * Math.Pow(tempGain, (-0.5 / Order));
                    // CalculateShelfPoles returns conjugate pairs, plus one real root when Order
                    // is odd. Negating every imaginary part therefore gives the same set of roots,
                    // with the two members of each pair swapped.
                    N[i].Im = -N[i].Im;
                    butter[i] = (-(warped) * butter[i]) * Math.Pow(tempGain, (0.5 / Order));
                    butter[i].Im = -butter[i].Im;
                }

                // Multiplying by tempGain brings the overall numerator scale times that 1/tempGain
                // product back to 1; for 6 dB, ≈ 1.995 × 0.501.
                scalarN = tempGain;
            }

            //Shelving poles are transformed back into polynomial coefficients via the bilinear transform
            CalculateBilinearTransform(N, butter, scalarN, ref D, ref s, ref scalarD, deg_b, deg_a);
            //Polynomial ceofficients are converted to second order sections
            ConvertToSOS(D, s, scalarD);
        }
        #endregion

        #region Private Member Functions
        //Shelving filters need poles that normally are not used in the other filters.
        //So this function can change butterworth poles to shelving poles, which is what a bass
        //and treble filter uses.
        private static Complex[] CalculateShelfPoles(int N)
        {
            // Fills N points on the unit circle with positive real part. Pair k sits at angle
            // (π/2)(1 − (2k+1)/N), followed by its conjugate. N = 2 gives 0.707 ± j0.707; N = 3
            // gives 0.5 ± j0.866 and the real root 1 in the last slot.
            Complex[] s = new Complex[N];

            // N/2 pairs fill slots 0 through 2·(N/2)−1; for an odd N the last slot is left for the
            // real root.
            for (int k = 0; k < N / 2; k++)
            {
                s[(2 * k)].Re = Math.Cos((Math.PI / 2.0) * (1.0 - (2.0 * (k + 1.0) - 1.0) / N));
                s[(2 * k)].Im = Math.Sin((Math.PI / 2.0) * (1.0 - (2.0 * (k + 1.0) - 1.0) / N));

                s[(2 * k) + 1].Re = s[2 * k].Re;
                s[(2 * k) + 1].Im = -s[2 * k].Im;
            }

            // For odd N the last slot gets the real root 1, and its imaginary part stays at the
            // default 0. For N = 1 the loop does not run, so this is the only root.
            if (N % 2 != 0.0F)
            {
                s[N - 1].Re = 1.0F;
            }

            // calcCoeffs multiplies these by −warped, which gives them a negative real part
            // whenever warped is positive.
            return s;
        }
        #endregion
    }

    /*!
	 *	@class Parametric
	 *	@brief s2Order Parametric Filter class
	 *
	 *	The Parametric class is a filter class used to excludes or
	 *	enhances a specific frequency area.
	 */
    public class Parametric : s2Filter
    {
        #region Member Variables
        /*!
		 *	@var m_gain
		 *	@brief Stores the filter's gain in decibels
		 *
		 *	m_gain is a double that stores the filter's overall decibel
		 *	gain.
		 */
        public double m_gain;
        /*!
		 *	@var m_Q
		 *	@brief Stores the filter's Q
		 *
		 *	m_Q is a double that stores the filter's centered Q.
		 */
        public double m_Q;
        /*!
		 *	@var Vo
		 *	@brief Stores the converted gain
		 *
		 *	Vo is a double that stores a modified version of the
		 *	decibel gain converted back to a linear scale.
		 */
        public double Vo;
        #endregion

        #region Constructors
        /*!
		 *	@fn Parametric(double freq, double gain, double Q)
		 *	@brief Constructor that creates a Parametric filter.
		 *
		 *	@param freq The center frequency of the filter
		 *	@param gain The overall gain of the filter in decibels
		 *	@param Q The center Q of the filter
		 *
		 *	This constructor creates a Parametric filter object based off
		 *	the frequency, gain, and Q that are passed in as parameters.
		 *	Certain variables needed for the calcualtions are initialize
		 *	in order to allow for the first calculation of the filter's
		 *	coefficients to occur.
		 */
        public Parametric(double freq, double gain, double Q)
        {
            m_freq = freq;
            m_gain = gain;
            m_Q = Q;
            m_type = eFilterType.Parametric;

            // calcCoeffs reads wo rather than m_freq, so wo must be set before the call below; 1
            // kHz gives wo ≈ 6283.2 rad/s.
            wo = freq * 2.0f * Math.PI;
            // Linear gain; gain / 20 is a double division, so 3 dB gives ≈ 1.413.
            Vo = Math.Pow(10, gain / 20);

            calcCoeffs();
        }

        /*!
		 *	@fn Parametric()
		 *	@brief Default constructor that creates a Parametric filter
		 *
		 *	This constructor creates a Parametric filter object and
		 *	initializes certain variables in order to allow for the
		 *	calculations of the coefficients to occur.
		 */
        public Parametric()
        {
            // The defaults give a flat 1 kHz bell: gain 0 makes Vo equal to 1, so a1 equals b1 in
            // calcCoeffs.
            m_freq = 1000;
            m_gain = 0.0f;
            m_Q = 1;
            m_type = eFilterType.Parametric;

            wo = m_freq * 2.0f * Math.PI;
            Vo = Math.Pow(10, m_gain / 20);

            calcCoeffs();
        }
		#endregion

		#region Member Functions
		/*!
		 *	@fn double Gain
		 *	@brief Decibel gain accessor
		 *
		 *	This function is both an accessor and setter for the filter's
		 *	decibel gain. This function allows for the re-calcualtion of
		 *	the coefficients upon updating the filter's decibel gain and
		 *	is therefore potentially useful for real-time digital signal
		 *	processing systems.
		 */
		public double Gain
		{
			get { return m_gain; }
			set
			{
				m_gain = value;
				// Vo must be refreshed before calcCoeffs runs, because calcCoeffs reads it.
				Vo = Math.Pow(10, m_gain / 20);
				calcCoeffs();
			}
		}

		/*!
		 *	@fn double Q
		 *	@brief Q accessor
		 *
		 *	This function is both an accessor and setter for the filter's
		 *	Q value. This function allows for the re-calcualtion of
		 *	the coefficients upon updating the filter's Q and is therefore
		 *	potentially useful for real-time digital signal
		 *	processing systems.
		 */
		public double Q
		{
			get { return m_Q; }
			set
			{
                // Rejects negative values and values of 200 or more, leaving the stored Q
                // unchanged; every accepted value recomputes the coefficients.
                if (value < 0.1 || value >= 200.0f)
				{
					throw new ArgumentOutOfRangeException("Q value of filter must be within the range of 0.1 to 200.");
				}
				m_Q = value;
				calcCoeffs();
			}
		}
		#endregion

		#region Protected Member Functions
		/*!
		 *	@fn void calcCoeffs()
		 *	@brief Calculate the transfer function coefficients
		 *
		 *	Overridden function that calculates the coefficients of the
		 *	transfer function for this class.
		 */
		protected override void calcCoeffs()
		{
			// At s = j·wo the s² term (−wo²) cancels W2 on both sides, so there the a-polynomial
			// over the b-polynomial equals a1/b1, which is Vo in either branch. A boost of +6 dB
			// gives a1 = 1.995·wo/Q and b1 = wo/Q. A cut of −6 dB gives a1 = wo/Q and b1 =
			// wo/(0.501·Q). Each branch is the exact reciprocal of the other for opposite gains,
			// so equal boost and cut cancel.
			double W2 = wo * wo;

			// A gain of 0 takes the else branch with Vo = 1, which makes a1 = b1 and the section
			// flat.
			if (m_gain > 0)
			{
				a2 = 1.0f;
				a1 = Vo * wo / m_Q;
				a0 = W2;

				b2 = 1.0f;
				b1 = 1.0f * wo / m_Q;
				b0 = W2;
			}
			else
			{
				a2 = 1.0f;
				a1 = 1.0f * wo / m_Q;
				a0 = W2;

				b2 = 1.0f;
				b1 = 1.0f * wo / (Vo * m_Q);
				b0 = W2;
			}
		}	
		#endregion		
	}



	/*!
 	*	@class Notch
 	*	@brief Parametric Notch filter class
 	*
 	*	Notch is a class that extends the Parametric class that
 	*	creates a Parametric filter that functions similar to that
 	*	of a notch filter.
 	*/
	public class Notch : Parametric
	{
		#region Member Variables
		/*!
		 *	@var linearGain
		 *	@brief Stores the decibel gain in a linear form
		 *
		 *	linearGain is a double that stores the filter's
		 *	decibel gain in a linear scale.
		 */
		private double linearGain;
		#endregion

		#region Constructor
		/*!
		 *	@fn Notch(double freq, double gain, double Q)
		 *	@brief Constructor that creates a Notch filter.
		 *
		 *	@param freq The center frequency of the filter
		 *	@param gain The overall gain of the filter in decibels
		 *	@param Q The center Q of the filter
		 *
		 *	This constructor creates a Parametric filter object based off
		 *	the frequency, gain, and Q that are passed in as parameters.
		 *	The linear gain is calculated based off the gain that
		 *	is passed in as a parameter.
		 */
		public Notch(double freq, double gain, double Q)
			:base(freq, gain, Q)
		{
			// linearGain = 10^(|Gain|/20) is at least 1; −12 dB gives ≈ 3.98. The base constructor
			// has already run the overridden calcCoeffs, which refreshes linearGain itself, so the
			// coefficients in place already use it, and every later Gain or Q assignment
			// refreshes it again.
			linearGain = Math.Pow(10, (Math.Abs(Gain) / 20));
            // Overwrites the Parametric type that the base constructor set.
            m_type = eFilterType.Notch;
		}
		#endregion

		#region Overridden Protected Member Functions
		/*!
		 *	@fn void calcCoeffs()
		 *	@brief Calculate the transfer function coefficients
		 *
		 *	Overridden function that calculates the coefficients of the
		 *	transfer function for this class.
		 */
		protected override void calcCoeffs()
		{
			// Works like Parametric, except that a1 and b1 are both divided by linearGain. The
			// centre ratio a1/b1 stays Vo while the s-terms shrink, which narrows the band as if Q
			// were multiplied by linearGain: −12 dB with Q 2 acts like Q ≈ 7.96.
			double W2 = wo * wo;
			linearGain = Math.Pow(10, (Math.Abs(m_gain) / 20));

			if (m_gain > 0)
			{
				a2 = 1.0f;
				// linearGain is refreshed at the top of this method and is at least 1, so the
				// divided formulas are used on every pass.
				if (linearGain != 0)
				{
					a1 = (Vo * wo / m_Q) / linearGain;
					b1 = (1.0f * wo / m_Q) / linearGain;
				}
				else
				{
					a1 = (Vo * wo / m_Q);
					b1 = (1.0f * wo / m_Q);
				}
				a0 = W2;

				b2 = 1.0f;
				b0 = W2;
			}
			else
			{
				a2 = 1.0f;
				if (linearGain != 0)
				{
					a1 = (1.0f * wo / m_Q) / linearGain;
					b1 = (1.0f * wo / (Vo * m_Q)) / linearGain;
				}
				else
				{
					a1 = (1.0f * wo / m_Q);
					b1 = (1.0f * wo / (Vo * m_Q));
				}               
				a0 = W2;

				b2 = 1.0f;
				b0 = W2;
			}
		}
		#endregion
	}

	/*!
 	*	@class Loudness
 	*	@brief s2Order Parametric Loudness Filter class
 	*
 	*	The Loudness class is a filter class that's primarily used as a
 	*	filter curve based off of sound pressure level.
 	*/
    public class Loudness : s2Filter
    {
        #region eContour enum
        /*!
		 *	@enum eContour
		 *	@brief Standardized SPL contour types
		 *
		 *	eContour is an enumeration that defines constants that
		 *	represent specific standardized SPL contour types.
		 */
        public enum eContour
        {
            FletcherMunson = 0,
            RobinsonDadson = 1,
            ISO = 2,
            /// <summary>
            /// Only MPX_CUSTOM has a gain table in SetFiltersUp.
            /// </summary>
            MPX_CUSTOM = 3
        }
        #endregion

        #region Member Variables
        /*!
		 *	@var m_ec
		 *	@brief Stores the eContour identifier value
		 *
		 *	m_ec is an eContour value that determines what
		 *	type of contour will be calculated
		 */
        private eContour m_ec = eContour.MPX_CUSTOM;
        /*!
		 *	@var m_pLow
		 *	@brief Stores the low parametric filter
		 *
		 *	m_pLow is a parametric filter that's used to enhance
		 *	the low frequency region of the loudness filter
		 */
        private Parametric m_pLow;
        /*!
		 *	@var m_pHigh
		 *	@brief Stores the high parametric filter
		 *
		 *	m_pHigh is a parametric filter that's used to enhance
		 *	the high frequency region of the loudness filter
		 */
        private Parametric m_pHigh;
        /*!
		 *	@var m_dMeasuredSPL
		 *	@brief Stores the measured sound pressure level
		 *
		 *	m_dMeasuredSPL is a double that stores the measured sound pressure level
		 */
        private double m_dMeasuredSPL;
        /*!
		 *	@var m_dOutputVolume
		 *	@brief Stores the output volume
		 *
		 *	m_dOutputVolume is a double that stores the output volume
		 *	level that the listeners are exposed to
		 */
        private double m_dOutputVolume;
        /*!
		 *	@var m_dTrimLevel
		 *	@brief Stores the trim level
		 *
		 *	m_dTrimLevel is a double that stores the trim level
		 */
        private double m_dTrimLevel;
        /*!
		 *	@var m_dLoudGain
		 *	@brief Stores the loudness gain
		 *
		 *	m_dLoudGain is a double that stores the loudness gain
		 */
        private double m_dLoudGain;
        #endregion

        #region Constructor
        /*!
		 *	@fn Loudness(eContour ec, double multiplier, double gain)
		 *	@brief Loudness default constructor
		 *
		 *	This function defines the characteristics of the filter
		 *	itself through a series of data structures and inputs in order
		 *	to appropriately distibute the data needed in order to manipulate
		 *	or calculate possible options and their appropriate outputs
		 */
        public Loudness(eContour ec, double multiplier, double gain)
        {
            // Stored without m_dMultiplier; only the LoudGain setter applies the multiplier.
            m_dLoudGain = gain;
            m_type = eFilterType.Loudness;
            // Overwrites the field initializer's 1.0, which has already run.
            m_dMultiplier = multiplier;
            // The gains given here are replaced by SetFiltersUp below, which also reassigns these
            // Q and frequency values.
            m_pLow = new Parametric(30, gain, 5.0f);
            m_pHigh = new Parametric(9000, gain, 1.8);
            m_ec = ec;
            SetFiltersUp();

            // The list copies the two filters' values as they are now; later SetFiltersUp calls
            // carry the recomputed gains into these entries.
            filters = new List<CurveFilterCalculator.Filter>();
            CurveFilterCalculator.Filter low = new CurveFilterCalculator.Filter();
            low.CenterFrequency = m_pLow.Freq;
            low.Gain = m_pLow.Gain;
            low.Q = m_pLow.Q;
            low.Order = eSlope._6;
            low.IsBypassed = !m_pLow.Enable;
            low.FilterType = m_pLow.Type;
            CurveFilterCalculator.Filter high = new CurveFilterCalculator.Filter();
            high.CenterFrequency = m_pHigh.Freq;
            high.Gain = m_pHigh.Gain;
            high.Q = m_pHigh.Q;
            high.Order = eSlope._6;
            high.IsBypassed = !m_pHigh.Enable;
            high.FilterType = m_pHigh.Type;
            filters.Add(low);
            filters.Add(high);
        }
        #endregion

        #region Overridden Protected Member Functions
        /*!
		 *	@fn void calcCoeffs()
		 *	@brief Function to calculate the coefficients of the filter
		 *	
		 *	This function is an override function that determines how the
		 *	coefficients of the this filter should be calculated, which
		 *	in this case is only needed when parameters or settings are changed
		 */
        protected override void calcCoeffs()
        {

        }
        #endregion

        #region Private Functions
        /*!
		 *	@fn void SetFiltersUp()
		 *	@brief Function to set up the different filters
		 *	
		 *	This function handles the task of modifying filter
		 *	values based on drop down combo box selections.
		 *	Specifically, this function is used to update the low
		 *	and high parametric filter gains and Q values.
		 *	
		 *	Q values are used for the low and high parametric filters,
		 *	so that the resulting filter curve formed from the two
		 *	filters closely approximates the MPX SPL contour curve
		 *	as close as can be for the 30Hz and 9kHz values between
		 *	-90db and 60db.
		 *	
		 *	Note that more intricate filter calculations were avoided
		 *	on purpose to reduce DSP calculations in the MPx Essentials
		 *	engine.
		 *
		 *	For a full proof that these values are needed for an MPx SPL contour
		 *	please refer to the mathematica files in our \Mathematica folder
		 *	titled "2filterapproximation.nb".
		 */
        private void SetFiltersUp()
        {
            // The result depends only on m_dLoudGain and m_ec. LoudGain is shifted by +90 and
            // floored at 0, so −90 dB and below all map to 0.
            double gain = Math.Max(0, m_dLoudGain + 90.0);
            // The cast binds before the division: (int)26.5 = 26 and 26/10*10 = 20. gain_key is
            // therefore the multiple of 10 at or below gain, and diff lies in [0, 10).
            int gain_key = (int)gain / 10 * 10;
            double diff = gain - gain_key;
            double low_gain = 0, high_gain = 0;
            // Only MPX_CUSTOM sets anything; any other contour leaves both filters as they are.
            if (m_ec == eContour.MPX_CUSTOM)
            {
                m_pLow.Q = 5.0f;
                m_pLow.Freq = 30.0f;
                m_pHigh.Q = 1.8;
                m_pHigh.Freq = 9000.0f;
                // Each case starts at a table value and falls by diff times half the listed step.
                // A case's value at diff 10 equals the next case's start (for example, 37 −
                // 10·0.45 = 32.5 at key 30), so both curves are continuous and piecewise-linear,
                // from 39 dB and 3 dB at LoudGain −90 down to 0 at +10. For LoudGain −63.5: gain
                // 26.5, key 20, diff 6.5, low 34.075 and high 1.675.
                switch (gain_key)
                {
                    case 0:
                        low_gain = 39.0 + (diff * -.2 / 2.0);
                        high_gain = 3.0 + (diff * -.1 / 2.0);
                        break;
                    case 10:
                        low_gain = 38.0 + (diff * -.2 / 2.0);
                        high_gain = 2.5 + (diff * -.1 / 2.0);
                        break;
                    case 20:
                        low_gain = 37.0 + (diff * -.9 / 2.0);
                        high_gain = 2.0 + (diff * -.1 / 2.0);
                        break;
                    case 30:
                        low_gain = 32.5 + (diff * -.9 / 2.0);
                        high_gain = 1.5 + (diff * -.1 / 2.0);
                        break;
                    case 40:
                        low_gain = 28.0 + (diff * -.9 / 2.0);
                        high_gain = 1.0 + (diff * 0);
                        break;
                    case 50:
                        low_gain = 23.5 + (diff * -.9 / 2.0);
                        high_gain = 1.0 + (diff * 0);
                        break;
                    case 60:
                        low_gain = 19.0 + (diff * -1.0 / 2.0);
                        high_gain = 1.0 + (diff * -.1 / 2.0);
                        break;
                    case 70:
                        low_gain = 14.0 + (diff * -1.0 / 2.0);
                        high_gain = .5 + (diff * -.1 / 2.0);
                        break;
                    case 80:
                        low_gain = 9.0 + (diff * -.9 / 2.0);
                        high_gain = 0 + (diff * 0);
                        break;
                    case 90:
                        low_gain = 4.5 + (diff * -.9 / 2.0);
                        high_gain = 0 + (diff * 0);
                        break;
                    // A gain of 100 or more (LoudGain of +10 or higher) lands here and gives no
                    // boost.
                    default:
                        low_gain = 0 + (diff * 0);
                        high_gain = 0 + (diff * 0);
                        break;
                }
					
                // Each Gain assignment recomputes that filter's Vo and coefficients.
                m_pLow.Gain = low_gain;
                m_pHigh.Gain = high_gain;
                if (filters != null)
                {
                    filters[0].Gain = m_pLow.Gain;
                    filters[1].Gain = m_pHigh.Gain;
                }
            }
        }
        #endregion

        #region Properties

        /*!
		 *	\property Loudness::combinedFilter
		 *	\brief Stores the modified Loudness Filter with the added correction filter applied
		 *	
		 *	This property is used to modify the Filter based on Loudness
		 *	while combining the modified filter with that of the correction filter
		 *	which in this case, so as to display
		 *	a filter that displays what we maximum expected output would be.
		 */
        public sFilter combinedFilter { get; set; }

        /*!
		 *	\property Loudness::filters
		 *	\brief Stores the filters
		 *	
		 *	This property is used to return a list of
		 *	filters that were modified according to the
		 *	Loudness specified code.
		 */
        public List<CurveFilterCalculator.Filter> filters { get; set; }

        /*!
		 *	\property Loudness::OutputVolume
		 *	\brief Stores the measurable output volume
		 *	
		 *	This property is used to return the measureable volume
		 *	wherein the filter will be simulating the calculations and
		 *	displays.
		 */
        public double OutputVolume
        {
            get { return m_dOutputVolume; }
            // The stored value also feeds CombinedGain.
            set { m_dOutputVolume = value; SetFiltersUp(); }
        }

        /*!
		 *	\property Loudness::TrimLevel
		 *	\brief Stores the measurable trim level
		 *	
		 *	This property is used to return the measureable trim level
		 *	wherein the filter will be simulating the calculations and
		 *	displays.
		 */
        public double TrimLevel {
            get { return m_dTrimLevel; }
            set { m_dTrimLevel = value; SetFiltersUp(); }
        }

        /*!
		 *	\property Loudness::LoudGain
		 *	\brief Stores the overall loudness filter's gain
		 *	
		 *	This property is used to return the overall gain values found
		 *	by using the loudness filter.
		 */
        public double LoudGain { 
            get { return m_dLoudGain; } 
            set 
            { 
                // Stores value × m_dMultiplier, so the getter returns the scaled figure. A
                // multiplier of 0.5 and a value of −40 give −20, which SetFiltersUp turns into key
                // 70, a 14 dB low gain and a 0.5 dB high gain.
                m_dLoudGain = value * m_dMultiplier; 
                SetFiltersUp();  
            } 
        }

        /*!
		 *	\property Loudness::CombinedGain
		 *	\brief Stores the combined Desired Volume level
		 *	
		 *	This property is used to return the combined gain values found
		 *	on the front panel. This is actually the recommended Desired Volume level for the front panel.
		 */
        public double CombinedGain {
            // The sum of the three stored values; LoudGain enters after its multiplier has been
            // applied.
            get { return m_dOutputVolume + m_dTrimLevel + m_dLoudGain; }
        }

        /*!
		 *	@var m_dMultiplier
		 *	@brief Stores a loudness multiplier control variable
		 *	
		 *	This value is applied to the loudness gain
		 *	to reduce the filter's loudness effect
		 *	in the case that this filter is combined into a sequence
		 *	of other filters.
		 */
        private double m_dMultiplier = 1.0;
        #endregion
    }
}
