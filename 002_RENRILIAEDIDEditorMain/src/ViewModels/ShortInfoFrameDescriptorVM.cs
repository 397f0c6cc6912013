/*
 * Plain holder for one short info-frame descriptor's display strings, which InfoFrameDataBlockVM
 * fills and later reads back for report rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class ShortInfoFrameDescriptorVM: IShortInfoFrameDescriptorVM
    {
        #region Public Properties
        public string FrameType { get; set; }

        public string IEEERegistrationID { get; set; }

        public string Payload { get; set; }

        #endregion
    }
}
