/*
 * Descriptor contract holding a list of color points.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IColorPointDescriptor : IDescriptor
    {
        #region Properties

        IList<IColorPoint> ColorPoints { get; }
        #endregion
    }
}
