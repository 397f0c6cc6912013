/*
 * Turns an optional library color bit depth into a usable enum value or a short numeric string,
 * substituting eight bits when the input is missing or is not a concrete depth. The constructor
 * fixes the input, InterpretColorBitDepth normalizes it, and Interpret maps the normalized value
 * to text.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class ColorBitDepthInterpreter : IColorBitDepthInterpreter
    {
        private readonly Lanterex.EDIDLib.ColorBitDepth _colorBitDepth;

        public ColorBitDepthInterpreter(Lanterex.EDIDLib.ColorBitDepth? colorBitDepth)
        {
            // A null input is stored as Eight, so the later methods never see a missing value.
            this._colorBitDepth = colorBitDepth ?? Lanterex.EDIDLib.ColorBitDepth.Eight;
        }
        
        /// <summary>Interprets the provided data into a human-readable representation of the color depth supported.</summary>
        /// <returns>The color depth the monitor supports as a human-readable string.</returns>
        public string Interpret()
        {
            // Switches on the normalized value, so Reserved and the not-defined input already
            // arrive here as Eight.
            switch (this.InterpretColorBitDepth())
            {
                case Lanterex.EDIDLib.ColorBitDepth.Six:
                    return "6";
                case Lanterex.EDIDLib.ColorBitDepth.Eight:
                    return "8";
                case Lanterex.EDIDLib.ColorBitDepth.Ten:
                    return "10";
                case Lanterex.EDIDLib.ColorBitDepth.Twelve:
                    return "12";
                case Lanterex.EDIDLib.ColorBitDepth.Fourteen:
                    return "14";
                case Lanterex.EDIDLib.ColorBitDepth.Sixteen:
                    return "16";
                // Any enum value not listed above also reads as "8".
                default:
                    return "8";
            }
        }

        public Lanterex.EDIDLib.ColorBitDepth InterpretColorBitDepth()
        {
            if ((_colorBitDepth == Lanterex.EDIDLib.ColorBitDepth.Reserved) || (_colorBitDepth == Lanterex.EDIDLib.ColorBitDepth.BitDepthNotDefinedOrDigitalSrouce))
            {
                return Lanterex.EDIDLib.ColorBitDepth.Eight;
            }
            return _colorBitDepth;
        }
    }
}
