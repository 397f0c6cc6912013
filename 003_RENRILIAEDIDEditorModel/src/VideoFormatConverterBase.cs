/*
 * Shared groundwork for converters that adapt an EDID content DTO to a target video format. A
 * subclass supplies the pixel clock ceiling and the default monitor range limits. The protected
 * helpers reset the version, CEA block, extension count, display parameters and payload lengths,
 * and PerformDescriptorCorrection brings descriptors within the ceiling. New DTOs come from
 * feeding a buffer back through the shared EDID and the content DTO builder.
 */
using System.Linq;
using System.Collections.Generic;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model {
    public abstract class VideoFormatConverterBase {
        private readonly IEDID _edid;

        /// <summary>
        /// Detailed timings with a pixel clock strictly greater than this count as unsupported; a
        /// timing exactly at the value is kept.
        /// </summary>
        protected abstract float MaxSupportedPixelClock { get; }
        /// <summary>
        /// Read several times during range limits correction. The object it returns is also placed
        /// directly into the descriptor list when a dummy slot is filled.
        /// </summary>
        protected abstract IMonitorRangeLimits DefaultRangeLimits { get; }

        protected VideoFormatConverterBase(IEDID edid) {
            _edid = edid;
        }

        protected static void ChangeEDIDVersion(IEDIDContentDTO destinationDTO, System.Version newVersion) {
            if (destinationDTO == null) {
                throw new EDIDReadWriteException("Changing EDID Version fails.");
            }

            destinationDTO.VESABlock.VendorProductInformation.Version = newVersion;
        }

        /// <summary>
        /// Order matters: a dummy descriptor created by the first step can be taken over by the
        /// range limits step, which fills the first dummy slot when no range limits descriptor
        /// exists.
        /// </summary>
        protected void PerformDescriptorCorrection(IEDIDContentDTO destinationDTO) {
            CorrectDetailedTimingDescriptors(destinationDTO);
            CorrectDetailedTimingDescriptorsFromCEA(destinationDTO);
            CorrectRangeLimitsDescriptors(destinationDTO);
        }

        protected IEDIDContentDTO CreateNewDTOInstance(IList<byte> edidBuffer) {
            // Re-parses the buffer into the shared EDID, so the returned DTO reflects this buffer
            // and the previously parsed content is replaced.
            _edid.CreateEDID(edidBuffer.ToArray());
            return new EDIDContentDTOBuilder(_edid).Build();
        }

        /// <summary>
        /// Copies each entry of both scan rate maps into a new range limits object. A null map
        /// throws before anything is built.
        /// </summary>
        protected static IMonitorRangeLimits CreateDefaultRangeLimits(IDictionary<Orientation, int> maximumScanRangeRate, IDictionary<Orientation, int> minimumScanRangeRate, int maxSupportedPixelClock) {
            if (maximumScanRangeRate == null || minimumScanRangeRate == null) {
                throw new EDIDReadWriteException("Create Default Range Limits failed.");
            }

            var monitorRangeLimits = new MonitorRangeLimits();

            foreach (var valuePair in maximumScanRangeRate) {
                monitorRangeLimits.MaximumScanRangeRate.Add(valuePair);
            }

            foreach (var valuePair in minimumScanRangeRate) {
                monitorRangeLimits.MinimumScanRangeRate.Add(valuePair);
            }

            monitorRangeLimits.MaximumSupportedPixelClock = maxSupportedPixelClock;
            return monitorRangeLimits;
        }

        protected static void ClearCEABlock(IEDIDContentDTO destinationDTO) {
            if (destinationDTO == null) {
                throw new EDIDReadWriteException("Clear CEA Block failed.");
            }

            // After this, code that reads the CEA block must handle null, as
            // CorrectDetailedTimingDescriptorsFromCEA does.
            destinationDTO.CEABlock = null;
        }

        protected static void ClearExtensionBlockCount(IEDIDContentDTO destinationDTO) {
            if (destinationDTO == null) {
                throw new EDIDReadWriteException("Clear Extension Block Count failed.");
            }

            destinationDTO.VESABlock.ExtensionBlock = 0;
        }

        protected static void ConvertToDigitalDisplayParameters(IEDIDContentDTO sourceEDID, IEDIDContentDTO destinationDTO) {
            if (sourceEDID == null || destinationDTO == null) {
                throw new EDIDReadWriteException("Converting to Digital Display Parameters failed.");
            }

            // A fresh parameter object replaces the destination's, so only colour bit depth and
            // maximum image size carry over from the source. Every other parameter keeps the new
            // object's defaults.
            var displayParameters = new DisplayParameter();
            displayParameters.ColorBitDepth = sourceEDID.VESABlock.DisplayParameters.ColorBitDepth;

            displayParameters.MaxImageSize.Clear();

            foreach (var valuePair in sourceEDID.VESABlock.DisplayParameters.MaxImageSize) {
                displayParameters.MaxImageSize.Add(valuePair);
            }

            destinationDTO.VESABlock.DisplayParameters = displayParameters;
        }

        protected static void DecreasePayloadLength(ICEADataBlock dataBlock, int valueToDecrease) {
            if (dataBlock == null) {
                throw new EDIDReadWriteException("Cannot decrease payload length.");
            }

            // Changes only the length field, not the payload itself, so callers must change the
            // payload to match.
            dataBlock.PayloadLength -= valueToDecrease;
        }

        protected static void IncreasePayloadLength(ICEADataBlock dataBlock, int valueToIncrease) {
            if (dataBlock == null) {
                throw new EDIDReadWriteException("Cannot increase payload length.");
            }

            dataBlock.PayloadLength += valueToIncrease;
        }

        private void CorrectDetailedTimingDescriptors(IEDIDContentDTO destinationDTO) {
            // This query is deferred over the live list. The ToList below takes a snapshot before
            // any descriptor is replaced.
            IEnumerable<IDescriptor> detailedTimingDescriptor = destinationDTO.VESABlock.Descriptors.Where(x => x is IDetailedTimingDescriptor);

            if (detailedTimingDescriptor.Any()) {
                IList<IDescriptor> unsupportedDetailedTimingDescriptors = GetUnsupportedDetailedTimingDescriptors(detailedTimingDescriptor.ToList());
                ReplaceWithDummyDescriptors(unsupportedDetailedTimingDescriptors, destinationDTO);
            }
        }

        private void CorrectDetailedTimingDescriptorsFromCEA(IEDIDContentDTO destinationDTO) {
            // A missing CEA block, or one without detailed timings, leaves everything unchanged.
            if (destinationDTO.CEABlock != null && destinationDTO.CEABlock.DetailedTimingDescriptors.Any()) {
                var unsupportedCEADetailedTimings = new List<IDetailedTimingDescriptor>();

                foreach (var ceaDetailedTiming in destinationDTO.CEABlock.DetailedTimingDescriptors) {
                    if (ceaDetailedTiming.PixelClock > MaxSupportedPixelClock) {
                        unsupportedCEADetailedTimings.Add(ceaDetailedTiming);
                    }
                }

                // Matches are gathered first and removed in a second pass, so the list is not
                // changed while it is being enumerated. IndexOf finds the first equal entry.
                foreach (var detailedTiming in unsupportedCEADetailedTimings) {
                    var detailedTimingIndex = destinationDTO.CEABlock.DetailedTimingDescriptors.IndexOf(detailedTiming);
                    destinationDTO.CEABlock.DetailedTimingDescriptors.RemoveAt(detailedTimingIndex);
                }
            }
        }
        private void CorrectRangeLimitsDescriptors(IEDIDContentDTO destinationDTO) {
            IEnumerable<IDescriptor> rangeLimitsDescriptor = destinationDTO.VESABlock.Descriptors.Where(x => x is IMonitorRangeLimits);
            IEnumerable<IDescriptor> dummyDescriptor = destinationDTO.VESABlock.Descriptors.Where(x => x is IDummyDescriptor);

            // With no range limits descriptor but a free dummy slot, defaults are inserted and
            // nothing else is corrected. With neither, the loop below has nothing to visit.
            if (!rangeLimitsDescriptor.Any() && dummyDescriptor.Any()) {
                AddRangeLimitsDescriptor(destinationDTO.VESABlock.Descriptors, dummyDescriptor.ToList());
                return;
            }

            // Existing range limits descriptors are rewritten entirely from the defaults, covering
            // both scan rate maps and the pixel clock, whatever values they held.
            foreach (var monitorRangeLimits in rangeLimitsDescriptor.Cast<IMonitorRangeLimits>()) {
                CorrectMaximumScanRangeRate(monitorRangeLimits.MaximumScanRangeRate);
                CorrectMinimumScanRangeRate(monitorRangeLimits.MinimumScanRangeRate);
                monitorRangeLimits.MaximumSupportedPixelClock = DefaultRangeLimits.MaximumSupportedPixelClock;
            }
        }
        private void CorrectMaximumScanRangeRate(IDictionary<Orientation, int> maxScanRangeRate) {
            // Clearing first leaves the map holding exactly the default entries; the minimum map
            // below is handled the same way.
            maxScanRangeRate.Clear();

            foreach (var valuePair in DefaultRangeLimits.MaximumScanRangeRate) {
                maxScanRangeRate.Add(valuePair);
            }
        }

        private void CorrectMinimumScanRangeRate(IDictionary<Orientation, int> minScanRangeRate) {
            minScanRangeRate.Clear();

            foreach (var valuePair in DefaultRangeLimits.MinimumScanRangeRate) {
                minScanRangeRate.Add(valuePair);
            }
        }

        private IList<IDescriptor> GetUnsupportedDetailedTimingDescriptors(IList<IDescriptor> detailedTimingDescriptors) {
            var unsupportedDetailedTimingDescriptors = new List<IDescriptor>();

            foreach (var descriptor in detailedTimingDescriptors.Cast<IDetailedTimingDescriptor>()) {
                // The descriptor at Descriptor1 is never replaced, even above the ceiling.
                // Example: with a ceiling of 165, a 297 timing in Descriptor2 is marked, while the
                // same timing in Descriptor1 is kept.
                if (descriptor.DescriptorAddress != DescriptorAddress.Descriptor1 && descriptor.PixelClock > MaxSupportedPixelClock) {
                    unsupportedDetailedTimingDescriptors.Add(descriptor);
                }
            }
            return unsupportedDetailedTimingDescriptors;
        }

        private static void ReplaceWithDummyDescriptors(IList<IDescriptor> descriptorsToRemove, IEDIDContentDTO destinationDTO) {
            foreach (var descriptor in descriptorsToRemove) {
                // The index is taken before removal, so the dummy lands in the same slot with the
                // same address and the order of the other descriptors is unchanged.
                var descriptorIndex = destinationDTO.VESABlock.Descriptors.IndexOf(descriptor);
                destinationDTO.VESABlock.Descriptors.Remove(descriptor);
                destinationDTO.VESABlock.Descriptors.Insert(descriptorIndex, new DummyDescriptor { DescriptorAddress = descriptor.DescriptorAddress });
            }
        }

        private void AddRangeLimitsDescriptor(IList<IDescriptor> descriptors, IList<IDescriptor> dummyDescriptors) {
            // Only the first dummy is used: the default range limits take over its address and its
            // position in the list.
            DefaultRangeLimits.DescriptorAddress = dummyDescriptors.First().DescriptorAddress;
            var foundAt = descriptors.IndexOf(dummyDescriptors.First());
            descriptors[foundAt] = DefaultRangeLimits;
        }
    }
}
