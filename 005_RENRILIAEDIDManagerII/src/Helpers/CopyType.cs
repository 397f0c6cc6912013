/*
 * Kinds of copy: Input, Output, Local and None, with implicit values 0 to 3.
 */
namespace RENRILIA.EDIDManager.II.Helpers
{
    public enum CopyType
    {
        Input,
        Output,
        Local,
        None
    }
}
