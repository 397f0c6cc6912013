/*
 * Declares the HDR static metadata block view model: lists of supported EOTF and metadata types,
 * plus maximum, average and minimum luminance as strings, with report rows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICEAHDRStaticMetadataBlockVM : IViewModel, IReportRowContent
    {
        IList<string> SupportedEOTF { get; }
        IList<string> SupportedStaticMetadata { get; }
        string MaxLuminance { get; }
        string AverageLuminance { get; }
        string MinLuminance { get; }
    }
}
