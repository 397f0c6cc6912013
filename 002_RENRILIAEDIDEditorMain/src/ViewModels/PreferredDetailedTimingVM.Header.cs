namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.EDIDEditor.Model;

    public partial class PreferredDetailedTimingVM
    {
        /// <summary>
        /// Gets the section header: the preferred timing for the first VESA descriptor, else the numbered VESA or CEA detailed timing.
        /// </summary>
        public virtual string DescriptorHeader
        {
            get
            {
                if (_dtdLocation == DTDLocation.CEA)
                {
                    return string.Format(ResourceLocator.GetResourceString("Fixed_CEADetailedDescriptorSectionHeader"), _descriptorNumber);
                }

                if (_descriptorNumber == 1)
                {
                    return ResourceLocator.GetResourceString("Fixed_PreferredDetailedDescriptorSectionHeader");
                }

                return string.Format(ResourceLocator.GetResourceString("Fixed_DetailedDescriptorSectionHeader"), _descriptorNumber);
            }
        }
    }
}
