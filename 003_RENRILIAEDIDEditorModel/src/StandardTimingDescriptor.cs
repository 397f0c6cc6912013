/*
 * Descriptor holding a list of standard timings. The list is created on the first StandardTimings
 * access and then reused, so callers add to it instead of assigning it.
 */
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Model
{
    public class StandardTimingDescriptor : IStandardTimingDescriptor
    {
        private IList<IStandardTiming> _standardTimings;

        #region Properties

        public int IsRequired { get; set; }
        public int IsReserved { get; set; }
        public DescriptorAddress DescriptorAddress {get; set;}

        public IList<IStandardTiming> StandardTimings
        {
            get { return _standardTimings ?? (_standardTimings = new List<IStandardTiming>()); }
        }

        #endregion
    }
}
