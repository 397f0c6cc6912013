/*
 * Filters and labels EDID entries by resolution, casting each entry and each selected Key to
 * IEDIDResolution. The selected item's HDTV and YUV420 flags set how strict the match is. HDTV
 * selections also compare the interlaced flag, YUV420 ones compare the YUV420 flag as well, and
 * non-HDTV selections accept only non-HDTV entries of the same size. Labels for HDTV entries add
 * the pixel size in parentheses.
 */
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Helpers;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDManager.II.VMs.Filters.Strategy
{
    public class ResolutionStrategy : FilterStrategy
    {
        public override bool CompareColumnItemToEdid(IColumnItem selectedColumnItem, IEDIDVM edid, IColumnItem defaultItem)
        {
            if (edid == null)
            {
                return false;
            }
            // The default item acts as show-all for any non-null entry.
            if (selectedColumnItem.Equals(defaultItem))
            {
                return true;
            }
            if (((IEDIDResolution)selectedColumnItem.Key).IsHDTVResolution)
            {
                if (((IEDIDResolution)selectedColumnItem.Key).IsYUV420Supported)
                {
                    return IsEqualFor_HD_YUV(selectedColumnItem, edid);
                }
                // HDTV without YUV420: the entry's own YUV420 flag is ignored, so entries with and
                // without it both match.
                return IsEqualFor_HD(selectedColumnItem, edid);
            }
            return IsEqualFor_NoHD(selectedColumnItem, edid);
        }

        private static bool IsEqualFor_HD_YUV(IColumnItem selectedColumnItem, IEDIDVM edid)
        {
            return ((IEDIDResolution)edid).VerticalResolution == ((IEDIDResolution)selectedColumnItem.Key).VerticalResolution &&
                    ((IEDIDResolution)edid).HorizontalResolution == ((IEDIDResolution)selectedColumnItem.Key).HorizontalResolution &&
                    ((IEDIDResolution)edid).IsInterlaced == ((IEDIDResolution)selectedColumnItem.Key).IsInterlaced &&
                    ((IEDIDResolution)edid).IsYUV420Supported == ((IEDIDResolution)selectedColumnItem.Key).IsYUV420Supported;
        }

        private static bool IsEqualFor_HD(IColumnItem selectedColumnItem, IEDIDVM edid)
        {
            return ((IEDIDResolution)edid).VerticalResolution == ((IEDIDResolution)selectedColumnItem.Key).VerticalResolution &&
                    ((IEDIDResolution)edid).HorizontalResolution == ((IEDIDResolution)selectedColumnItem.Key).HorizontalResolution &&
                    ((IEDIDResolution)edid).IsInterlaced == ((IEDIDResolution)selectedColumnItem.Key).IsInterlaced;
        }

        /// <summary>
        /// Interlacing is not compared here, but the entry itself must be non-HDTV, so a 1920x1080
        /// non-HDTV choice skips an HDTV 1920x1080 entry.
        /// </summary>
        private static bool IsEqualFor_NoHD(IColumnItem selectedColumnItem, IEDIDVM edid)
        {
            if (selectedColumnItem == null || edid == null)
            {
                return false;
            }
            return ((IEDIDResolution)edid).VerticalResolution == ((IEDIDResolution)selectedColumnItem.Key).VerticalResolution &&
                ((IEDIDResolution)edid).HorizontalResolution == ((IEDIDResolution)selectedColumnItem.Key).HorizontalResolution &&
                   ((IEDIDResolution)edid).IsHDTVResolution == false; 
        }

        public override string GetDisplayName(IEDIDVM edid)
        {
            if (edid == null)
            {
                return ResourceManagerService.Instance.GetResourceString("Fixed_NotApplicable");
            }
            if (((IEDIDResolution)edid).IsHDTVResolution == false)
            {
                // Non-HDTV entries show their Resolution text unchanged.
                return ((IEDIDResolution)edid).Resolution;
            }
            return GetHDResolution(edid);
        }


        private string GetHDResolution(IEDIDVM edid)
        {
            // 1080i gets a fixed size text instead of the formatter's output for its stored width
            // and height.
            if (((IEDIDResolution)edid).Resolution == "1080i")
            {
                return ((IEDIDResolution)edid).Resolution + " (1920x540)";
            }
            // Other HDTV entries append, in parentheses, whatever the Resolution formatter builds
            // from the stored width and height.
            return ((IEDIDResolution)edid).Resolution + " (" + EdidManagerGlobal.Formatters.Resolution(((IEDIDResolution)edid).HorizontalResolution, ((IEDIDResolution)edid).VerticalResolution) + ")";
        }
    }
}
