/*
 * Interpreter contract that renders some EDID content as a string.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IEDIDContentInterpreter
    {
        string Interpret();
    }
}
