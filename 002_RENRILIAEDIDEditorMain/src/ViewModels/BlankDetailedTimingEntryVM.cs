/*
 * Adds nothing to DetailedTimingEntryVM; its constructor only forwards the argument to the base
 * constructor.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class BlankDetailedTimingEntryVM : DetailedTimingEntryVM
    {
        public BlankDetailedTimingEntryVM(IDetailedTimingEntryArgument detailedTimingEntryArgument)
            : base(detailedTimingEntryArgument)
        {
        }
    }
}
