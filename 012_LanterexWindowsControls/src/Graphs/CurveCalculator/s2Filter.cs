/*
 * Base for second-order analog filters: H(s) is the ratio of a2·s² + a1·s + a0 to b2·s² + b1·s +
 * b0, with coefficients set by subclasses.
 */
namespace Lanterex.Windows.Controls.Graphs.CurveCalculator
{
    public abstract class s2Filter : sFilter
    {
        protected double a2, a1, a0;
        protected double b2, b1, b0;

        public s2Filter()
            : base(1)
        {
        }
       
        public override Complex H(Complex s)
        {
            return (a2 * s * s + a1 * s + a0) / (b2 * s * s + b1 * s + b0);
        }
    }
}
