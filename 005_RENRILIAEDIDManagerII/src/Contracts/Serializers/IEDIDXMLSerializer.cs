/*
 * Writes a list of favorite EDID files and reads them back as a sequence.
 */
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Contracts.Serializers
{
    public interface IEDIDXMLSerializer : IDisposable
    {
        void Serialize(IList<IEDIDFileVM> favoriteEDIDs);

        IEnumerable<IEDIDFileVM> Deserialize();
    }
}
