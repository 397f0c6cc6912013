/*
 * Adds standard timing descriptors to the VESA block of a shared EDID content object. Build scans
 * the supplied library descriptors, and for each one whose begin address equals the configured
 * descriptor address it converts every standard timing identification through StandardTimingHelper
 * and appends the result. No match adds nothing, and several matches add one descriptor each.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    using System.Linq;

    public class TimingsDescriptorBuilder : IEDIDContentDTOBuilder
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private readonly IEDIDMonitorStandardTimingsDescriptor[] _standardTimingDescriptors;
        private readonly DescriptorAddress _address;

        private IStandardTimingDescriptor _currentTimingDescriptor;

        public TimingsDescriptorBuilder(IEDIDContentDTO edidContentDTO, IEDIDMonitorStandardTimingsDescriptor[] standardTimingDescriptors, DescriptorAddress address)
        {
            _edidContentDTO = edidContentDTO;
            _standardTimingDescriptors = standardTimingDescriptors;
            _address = address;
        }

        public IEDIDContentDTO Build()
        {
            BuildAdditionalStandardTimingsDescriptor();
            return _edidContentDTO;
        }

        /// <summary>
        /// Clearing the field before each match makes the lazy getter create a fresh descriptor;
        /// without it the descriptor already appended would be cleared, refilled and added a second
        /// time.
        /// </summary>
        private void ResetCurrentTimingDescriptor()
        {
            _currentTimingDescriptor = null;
        }

        private void BuildAdditionalStandardTimingsDescriptor()
        {
            foreach (var standardTimingDescriptor in _standardTimingDescriptors)
            {
                // The configured DescriptorAddress is compared by its integer value against
                // BeginAddress.
                if (standardTimingDescriptor.BeginAddress == (int)_address)
                {
                    ResetCurrentTimingDescriptor();
                    CurrentTimingDescriptor.DescriptorAddress = _address;
                    CurrentTimingDescriptor.StandardTimings.Clear();
                    // ToList copies the identifications first, so the loop walks a fixed snapshot.
                    foreach (var standardIdentification in standardTimingDescriptor.STDTimingIdentifications.ToList())
                    {
                        var standardTiming = StandardTimingHelper.CreateNewStandardTiming(standardIdentification);
                        CurrentTimingDescriptor.StandardTimings.Add(standardTiming);
                    }

                    _edidContentDTO.VESABlock.Descriptors.Add(CurrentTimingDescriptor);
                }
            }
        }

        private IStandardTimingDescriptor CurrentTimingDescriptor => _currentTimingDescriptor ?? (_currentTimingDescriptor = new StandardTimingDescriptor());
    }
}
