/*
 * Treats two EDID file view models as equal when their video-format text matches, so they can be
 * used as one key in hashed sets or LINQ grouping.
 */
using System;
using System.Collections.Generic;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.VMs.EDID_File;

namespace RENRILIA.EDIDManager.II.Comparer
{
    public class VideoEqualityComparer : IEqualityComparer<BaseEDIDFileVM>
    {
        /// <summary>
        /// Uses ordinal string equality, so edid1 and its VideoFormatToString need to be non-null
        /// here.
        /// </summary>
        public bool Equals(BaseEDIDFileVM edid1, BaseEDIDFileVM edid2)
        {
            if (edid1.VideoFormatToString.Equals(edid2.VideoFormatToString))
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(BaseEDIDFileVM edid)
        {
            // A null EDID or null format text hashes to 0.
            return edid == null ? 0 : edid.VideoFormatToString == null ? 0 : edid.VideoFormatToString.GetHashCode();
        }
    }
}
