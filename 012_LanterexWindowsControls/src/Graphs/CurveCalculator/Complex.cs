using System;

namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    /// <summary>
    /// A complex number for the filter responses: a value type, so arrays of it start at zero and
    /// their elements' parts can be assigned in place.
    /// </summary>
    public struct Complex
    {
        public Complex(double re, double im)
            : this()
        {
            Re = re;
            Im = im;
        }

        public double Re { get; set; }

        public double Im { get; set; }

        /// <summary>Magnitude in decibels, 20·log10|z|.</summary>
        public double LogMag
        {
            get { return 20 * Math.Log10(Math.Sqrt(Re * Re + Im * Im)); }
        }

        public static implicit operator Complex(double value)
        {
            return new Complex(value, 0);
        }

        public static Complex operator +(Complex a, Complex b)
        {
            return new Complex(a.Re + b.Re, a.Im + b.Im);
        }

        public static Complex operator -(Complex a, Complex b)
        {
            return new Complex(a.Re - b.Re, a.Im - b.Im);
        }

        public static Complex operator *(Complex a, Complex b)
        {
            return new Complex(a.Re * b.Re - a.Im * b.Im, a.Re * b.Im + a.Im * b.Re);
        }

        public static Complex operator /(Complex a, Complex b)
        {
            double d = b.Re * b.Re + b.Im * b.Im;
            return new Complex((a.Re * b.Re + a.Im * b.Im) / d, (a.Im * b.Re - a.Re * b.Im) / d);
        }
    }
}
