/*
 * Holds a mutable integer cursor that starts at the constructor's value and changes only when
 * MoveNext adds one or a given step.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
    public class OffsetHelper : IOffsetHelper
    {
        private int _currentOffset;
        public OffsetHelper(int currentOffset)
        {
            _currentOffset = currentOffset;
        }

        public int CurrentOffset
        {
            get { return _currentOffset; }
        }

        public void MoveNext()
        {
            _currentOffset++;
        }

        /// <summary>
        /// A negative step moves the cursor back.
        /// </summary>
        public void MoveNext(int stepCount)
        {
            _currentOffset += stepCount;
        }
    }
}
