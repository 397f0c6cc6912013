/*
 * Interpreter contract that returns a ColorBitDepth value as well as the string from Interpret.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IColorBitDepthInterpreter : IEDIDContentInterpreter
    {
        #region Functions

        ColorBitDepth InterpretColorBitDepth();

        #endregion
    }
}
