/*
 * Contracts for base EDID descriptor and parameter groups: the common fields of a descriptor slot,
 * display parameters with a VGA-specific extension, standard timing descriptors, and vendor and
 * product information.
 */
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public interface IDescriptor
    {
        /// <summary>
        /// Ties the descriptor to one of the four slot offsets in DescriptorAddress, or to None
        /// (0).
        /// </summary>
        DescriptorAddress DescriptorAddress { get; set; }
        int IsRequired { get; set; }
        int IsReserved { get; set; }
    }

    public interface IDisplayParameters
    {
        string VideoSignalInterface { get; set; }
        IDictionary<Orientation, int> MaxImageSize { get; }
        string PowerManagement { get; set; }
        string ColorBitDepth { get; set; }
    }

    public interface IVGADisplayParameters : IDisplayParameters
    {
        string SignalLevelStandard { get; set; }
        /// <summary>
        /// Held as one string; the comma in DisplayParametersConstants.SyncInputsDelimiter lets
        /// several sync kinds share it.
        /// </summary>
        string SyncInputsSupported { get; set; }
    }

    public interface IStandardTimingDescriptor : IDescriptor
    {
        IList<IStandardTiming> StandardTimings { get; }
    }

    public interface IVendorProductInformation
    {
        string ManufacturerID { get; set; }
        string ProductCode { get; set; }
        string SerialNumber { get; set; }
        int WeekOfManufacture { get; set; }
        int YearOfManufacture { get; set; }
        /// <summary>
        /// VendorProductInformationBuilder fills this from the structure version and revision, e.g.
        /// 1 and 4 give 1.4.
        /// </summary>
        System.Version Version { get; set; }
    }
}
