/*
 * Holds a VESA video timing block payload as ints in a lazily created list, so Payload never
 * returns null.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class CEAVesaVideoTimingBlockExtension : CEADataBlock, ICEAVesaVideoTimingBlockExtension
    {
        private IList<int> _payload;
        public IList<int> Payload
        {
            get
            {
                return _payload ?? (_payload = new List<int>());
            }
        }
    }
}
