/*
 * Classifies a validation mismatch as none, a video difference, or a timing difference.
 */
using RENRILIA.EDIDManager.II.VMs.IO;
using RENRILIA.EDIDManager.II.VMs;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Main;
using RENRILIA.Infrastructure.Toolkit;

namespace RENRILIA.EDIDManager.II.Validation
{
    public enum MismatchTypes { None, Video, Timing }
}
