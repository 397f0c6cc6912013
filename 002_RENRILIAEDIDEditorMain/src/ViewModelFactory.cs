/*
 * Builds the view models for the rows of an EDID report, all from the one parsed EDID content
 * object passed in at construction. Callers request section by section: a summary row chosen by
 * video format, single rows for each part of the base block 0, and lists of rows for the CEA
 * extension and for unsupported extension blocks. Hex rows slice the raw EDID buffer in 128-byte
 * blocks, so block n covers bytes n*128 up to n*128+128. Section types without a case yield null.
 */
using System;
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.EDIDEditor.Main.ViewModels;
using Lanterex.Windows.Resources.Properties;

namespace RENRILIA.EDIDEditor.Main
{
    public class ViewModelFactory : IViewModelFactory
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private const int EDIDBlockSize = 128;

        public ViewModelFactory(IEDIDContentDTO edidContentDTO)
        {
            // Every factory method reads from this one DTO at the time it is called.
            _edidContentDTO = edidContentDTO;
        }

        /// <summary>
        /// Factory method creates the VM instance dynamically depending on the Video format id.
        /// </summary>
        public IReportRowContent CreateSummaryVM()
        {
            // DisplayPort 1.1, 1.2 and 1.4 share one summary VM, as do HDMI 1.3 and 1.4; any other
            // format, VGA included, gets the generic SummaryVM.
            switch (_edidContentDTO.SummaryInformation.DetailedVideoFormat)
            {
                case DetailedVideoFormat.DisplayPortVersion11:
                case DetailedVideoFormat.DisplayPortVersion12:
                case DetailedVideoFormat.DisplayPortVersion14:
                    return new DisplayPortSummaryVM(_edidContentDTO);
                case DetailedVideoFormat.HDMIv20:
                    return new HDMIVersion2SummaryVM(_edidContentDTO);
                case DetailedVideoFormat.HDMIv21:
                    return new HDMIVersion21SummaryVM(_edidContentDTO);
                case DetailedVideoFormat.HDMIv13:
                case DetailedVideoFormat.HDMIv14:
                    return new HDMISummaryVM(_edidContentDTO);
                default:
                    return new SummaryVM(_edidContentDTO);
            }
        }

        /// <summary>
        /// Creates a VM instance for the requested section type in Block 0.
        /// </summary>
        /// <param name="sectionType">Section Type</param>
        public IReportRowContent CreateBlock0VM(Block0SectionType sectionType)
        {
            switch (sectionType)
            {
                case Block0SectionType.BlockTitle:
                    // The block label resource is formatted with block number 0 and the "VESA"
                    // tag.
                    return new HeaderVM(string.Format(Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_BlockLabel"), 0, "VESA"));

                case Block0SectionType.HexData:
                    // Block 0 starts at byte 0; the third argument is the end offset, which for
                    // this block happens to equal the block size.
                    return new HexDataVM(_edidContentDTO.EDIDBuffer, 0, EDIDBlockSize);

                case Block0SectionType.VendorProductInfo:
                    return new VendorProductInfoVM(_edidContentDTO.VESABlock.VendorProductInformation);

                case Block0SectionType.DisplayParameters:
                    // VGA is tested first; the EDID 1.4 view is used only when the format is
                    // DisplayPort and the parsed parameters object actually implements the 1.4
                    // interface, and everything else gets the generic view.
                    if (_edidContentDTO.SummaryInformation.DetailedVideoFormat.Equals(DetailedVideoFormat.VGA))
                    {
                        return new VGADisplayParametersVM(_edidContentDTO.VESABlock.DisplayParameters, _edidContentDTO.VESABlock.VendorProductInformation);
                    }
                    if (IsDisplayPort(_edidContentDTO.SummaryInformation.DetailedVideoFormat) && IsEDIDv14(_edidContentDTO.VESABlock.DisplayParameters))
                    {
                        return new EDIDv14DisplayParametersVM(_edidContentDTO.VESABlock.DisplayParameters, _edidContentDTO.VESABlock.VendorProductInformation);
                    }
                    return new DisplayParametersVM(_edidContentDTO.VESABlock.DisplayParameters, _edidContentDTO.VESABlock.VendorProductInformation);

                case Block0SectionType.ColorCharacteristics:
                    return new ColorCharacteristicsVM(_edidContentDTO.VESABlock.ColorCharacteristics);

                case Block0SectionType.Timings:
                    return new TimingsVM(_edidContentDTO.VESABlock.EstablishedTimings, _edidContentDTO.VESABlock.StandardTimings);

                case Block0SectionType.Descriptor1:
                    // The first descriptor slot is always shown as the preferred detailed timing,
                    // numbered 1 and marked as coming from the VESA block.
                    return new PreferredDetailedTimingVM(_edidContentDTO.VESABlock.Descriptors[0] as IDetailedTimingDescriptor, 1, DTDLocation.VESA, _edidContentDTO.SummaryInformation.DetailedVideoFormat); //The value 1 indicats descriptor number
                case Block0SectionType.Descriptor2:
                    // Slots 2 to 4 may hold any descriptor kind, so the concrete VM is picked by
                    // the descriptor's type.
                    return GetAdditionalDescriptorVM(2); //The value 2 indicates descriptor number
                case Block0SectionType.Descriptor3:
                    return GetAdditionalDescriptorVM(3); //The value 3 indicates descriptor number
                case Block0SectionType.Descriptor4:
                    return GetAdditionalDescriptorVM(4); //The value 4 indicates descriptor number

                case Block0SectionType.ExtensionDetails:
                    return new ExtensionDetailsVM(_edidContentDTO.VESABlock);

                default:
                    break;
            }
            // Section types without a case fall through to null, so callers must handle a null
            // row.
            return null;
        }
        /// <summary>
        /// Creates the VM instance for the CEA block.
        /// </summary>
        /// <param name="sectionType">Section Type.</param>
        /// <param name="blockNumber">CEAblock number.</param>
        public IList<IReportRowContent> CreateCEABlockVM(CEABlockSectionType sectionType, int blockNumber)
        {
            switch (sectionType)
            {
                case CEABlockSectionType.BlockTitle:
                    // blockNumber is used only for the label and the hex range; the header, data
                    // blocks and DTDs always come from the DTO's single CEABlock.
                    return new List<IReportRowContent>() { new HeaderVM(string.Format(Lanterex.Windows.Resources.Properties.ResourceManagerService.Instance.GetResourceString("Fixed_BlockLabel"), blockNumber, "CEA")) };

                case CEABlockSectionType.Header:
                    return new List<IReportRowContent>() { new CEAHeaderVM(_edidContentDTO.CEABlock) };

                case CEABlockSectionType.HexData:
                    int start = 0, end = 0;
                    // checked makes an overflowing offset throw OverflowException instead of
                    // wrapping. Example: blockNumber 1 gives start 128 and end 256.
                    start = checked(blockNumber * EDIDBlockSize);
                    end = checked(blockNumber * EDIDBlockSize + EDIDBlockSize);
                    return new List<IReportRowContent>() { new HexDataVM(_edidContentDTO.EDIDBuffer, start, end) };

                case CEABlockSectionType.DataBlock:
                    // A new creator is built on each call, so the data block VMs are rebuilt every
                    // time.
                    DataBlockVMCreator vmCreator = new DataBlockVMCreator(_edidContentDTO);
                    return vmCreator.CreateDataBlockVMs();
                case CEABlockSectionType.DTDs:
                    return GetDetailedTimingDescriptorVMs();

                case CEABlockSectionType.Unsupported:
                    // The hex flag is left at its default of false, so this path never adds hex
                    // rows.
                    return GetUnsupportedVMs(blockNumber);

                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Creates the VM instance for the Unsupported CEA blocks.
        /// </summary>
        /// <param name="blockNumber">Block Number</param>
        public IList<IReportRowContent> CreateUnsupportedBlockVM(int blockNumber, bool isHexDataShown)
        {
            // blockNumber is the number of the block just before the first unsupported one,
            // because GetUnsupportedVMs increments it before use.
            return GetUnsupportedVMs(blockNumber, isHexDataShown);
        }

        #region Private Methods
        /// <summary>
        /// Creates and retrieves all the PreferredDTDVMs
        /// </summary>
        /// <returns>PreferredDTDVMs collection.</returns>
        private IList<IReportRowContent> GetDetailedTimingDescriptorVMs()
        {
            IList<IReportRowContent> result = new List<IReportRowContent>();
            // Numbering starts at 1 and follows the enumeration order of the CEA block's
            // descriptors; the result is empty when there are none.
            var count = 1;
            foreach (var detailedTimingDescriptor in _edidContentDTO.CEABlock.DetailedTimingDescriptors)
            {
                result.Add(new PreferredDetailedTimingVM(detailedTimingDescriptor, count, DTDLocation.CEA, _edidContentDTO.SummaryInformation.DetailedVideoFormat));
                count++;
            }
            return result;
        }
        /// <summary>
        /// Creates and retrieves all the UnsupportedCEABlockVMs
        /// </summary>
        /// <returns>UnsupportedCEABlockVMs</returns>
        private IList<IReportRowContent> GetUnsupportedVMs(int blockNumber, bool isHexDataShown = false)
        {
            var unsupportedBlocksVMCollection = new List<IReportRowContent>();
            // The increment below changes only the local copy of blockNumber, so the caller's
            // value is unchanged; the list is empty when there are no unsupported blocks.
            foreach (IExtensionBlock item in _edidContentDTO.UnsupportedExtensionBlocks)
            {
                // Incrementing before use means blockNumber 1 with two unsupported blocks yields
                // blocks 2 and 3, with hex ranges 256 to 384 and 384 to 512 when shown.
                blockNumber++;
                unsupportedBlocksVMCollection.Add(new UnsupportedExtensionBlockVM(blockNumber, item));
                // When hex is shown, each block's hex row directly follows that block's own row in
                // the list.
                if (isHexDataShown == true)
                {
                    int start = 0, end = 0;
                    start = checked(blockNumber * EDIDBlockSize);
                    end = checked(blockNumber * EDIDBlockSize + EDIDBlockSize);
                    unsupportedBlocksVMCollection.Add(new HexDataVM(_edidContentDTO.EDIDBuffer, start, end));
                }
            }
            return unsupportedBlocksVMCollection;
        }

        /// <summary>
        /// Is display port standard
        /// </summary>
        private static bool IsDisplayPort(DetailedVideoFormat detailedVideoFormat)
        {
            // Only these three DisplayPort versions count; HDMI and VGA formats return false.
            return (detailedVideoFormat == DetailedVideoFormat.DisplayPortVersion11) || (detailedVideoFormat == DetailedVideoFormat.DisplayPortVersion12)
                    || (detailedVideoFormat == DetailedVideoFormat.DisplayPortVersion14);
        }

        /// <summary>
        /// Is EDID v1.4
        /// </summary>
        private static bool IsEDIDv14(IDisplayParameters displayParameters)
        {
            // Decided by the runtime type of the parsed parameters object, not by a version field.
            return displayParameters is IEDIDv14DisplayParameters;
        }

        /// <summary>
        /// Gets the additional VMs for descriptors other than DTD.
        /// </summary>
        private IReportRowContent GetAdditionalDescriptorVM(int descriptorIndex)
        {
            // descriptorIndex is 1-based, and the Count check keeps index-1 in range: index 3
            // reads Descriptors[2] only when at least three entries exist.
            if (_edidContentDTO.VESABlock.Descriptors.Count >= descriptorIndex
                && _edidContentDTO.VESABlock.Descriptors[descriptorIndex - 1] != null)
            {
                var descriptor = _edidContentDTO.VESABlock.Descriptors[descriptorIndex - 1];

                // Types are tried in this fixed order and the first match wins, which decides the
                // VM if one object implements more than one of these interfaces.
                var detailedTimingDescriptor = descriptor as IDetailedTimingDescriptor;
                if (detailedTimingDescriptor != null)
                {
                    return new PreferredDetailedTimingVM(detailedTimingDescriptor, descriptorIndex, DTDLocation.VESA, _edidContentDTO.SummaryInformation.DetailedVideoFormat);
                }

                var monitorDescriptor = descriptor as IMonitorDescriptor;
                if (monitorDescriptor != null)
                {
                    return new MonitorDescriptorVM(monitorDescriptor, descriptorIndex);
                }

                var monitorRangeLimits = descriptor as IMonitorRangeLimits;
                if (monitorRangeLimits != null)
                {
                    return new MonitorRangeLimitsVM(monitorRangeLimits, descriptorIndex);
                }

                var serialNumberDescriptor = descriptor as ISerialNumberDescriptor;
                if (serialNumberDescriptor != null)
                {
                    return new SerialNumberDescriptorVM(serialNumberDescriptor, descriptorIndex);
                }
                var dataStringDescriptor = descriptor as IDataStringDescriptor;
                if (dataStringDescriptor != null)
                {
                    return new DataStringDescriptorVM(dataStringDescriptor, descriptorIndex);
                }

                var colorPointDescriptor = descriptor as IColorPointDescriptor;
                if (colorPointDescriptor != null)
                {
                    return new ColorPointDescriptorVM(colorPointDescriptor, descriptorIndex);
                }

                var standardTimingDescriptor = descriptor as IStandardTimingDescriptor;
                if (standardTimingDescriptor != null)
                {
                    return new StandardTimingsDescriptorVM(standardTimingDescriptor, descriptorIndex);
                }
            }
            // A missing slot, a null entry or a descriptor of none of the listed kinds falls back
            // to a plain DescriptorVM that carries only its index.
            return new DescriptorVM(descriptorIndex);
        }
        #endregion
    }
}
