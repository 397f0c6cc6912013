/*
 * Reserved data block keeping its raw payload as an integer list that is created empty when first
 * read.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using System.Collections.Generic;

    public class CEAReservedDataBlock : CEADataBlock, ICEAReservedDataBlock
    {
        private IList<int> _payload;

        public IList<int> Payload => _payload ?? (_payload = new List<int>());
    }
}
