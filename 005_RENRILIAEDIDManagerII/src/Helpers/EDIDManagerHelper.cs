/*
 * Static helper whose nested Locator finds an EDID in a collection by equality.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.Infrastructure.Services;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDManager.II.Helpers
{
    public static class EDIDManagerHelper
    {
        public static class Locator
        {
            /// <summary>
            /// Returns the first element whose Equals(object) accepts keyEDID, or null when the
            /// collection is empty or nothing matches; Equals is called on each element, not on
            /// keyEDID.
            /// </summary>
            static internal IEDIDVM LookUpEDID(IEDIDVM keyEDID, IEnumerable<IEDIDVM> LookupCollection,
                                               IEDIDFilterVM edidFilterVM, IMessageBoxService messageBoxService)
            {
                var edid = LookupCollection.FirstOrDefault(currentEdid => currentEdid.Equals(keyEDID));
                return edid;
            }
        }
    }
}
