/*
 * Cursor contract over offsets: it reads CurrentOffset and advances it with or without an explicit
 * step count.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public interface IOffsetHelper
    {
        int CurrentOffset { get; }

        void MoveNext();

        void MoveNext(int stepCount);
    }
}
