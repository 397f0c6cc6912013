/*
 * Holds an immutable pair of visibility flags for the EDID report and EDID editor tabs; both
 * default to hidden and are set only through the constructor.
 */
using RENRILIA.EDIDManager.II.Contracts.Flags;
using System;

namespace RENRILIA.EDIDManager.II.VMs.Flags
{
    public class EDIDEditorTabsViewFlags : IEDIDEditorTabsViewFlags
    {
        public EDIDEditorTabsViewFlags(bool isEDIDReportVisible = false,
                                        bool isEDIDEditorVisible = false)
        {
            IsEDIDReportVisible = isEDIDReportVisible;
            IsEDIDEditorVisible = isEDIDEditorVisible;
        }

        public bool IsEDIDEditorVisible { get; private set; }

        public bool IsEDIDReportVisible { get; private set; }
    }
}
