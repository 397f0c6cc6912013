/*
 * Base for first-order analog filters: H(s) = (a1·s + a0) / (b1·s + b0), with coefficients set by
 * subclasses.
 */
namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    public abstract class s1Filter : sFilter
    {
        protected double a2, a1, a0;
        protected double b2, b1, b0;


        public s1Filter()
            : base(1)
        {
        }


        public override Complex H(Complex s)
        {
            return (a1 * s + a0) / (b1 * s + b0);
        }
    }
}
