/*
 * Report row content for an HDR dynamic metadata block, exposing its segments as a concrete List
 * of segment view models.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;

    using RENRILIA.Infrastructure.Interfaces;

    public interface IHDRDynamicMetaDataBlockVM: IViewModel, IReportRowContent
    {
        List<IHDRDynamicMetaDataBlockSegmentsVM> HDRDynamicMetaDataBlockSegmentsVM { get; }
    }
}
