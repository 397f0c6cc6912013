/*
 * Holds a list of ColorSpaceValue entries, which are RGB 4:4:4 or YCbCr variants.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IColorSpace
    {
        IList<ColorSpaceValue> ColorSpaces { get; }
    }
}
