/*
 * Presents an HDMI 3D speaker allocation descriptor. It renders the allocation type as text and
 * builds a list of channel view models, one for each speaker channel the descriptor marks as
 * anything other than Supported.No. The channel list is built lazily on first access from
 * SpeakerAllocationDescriptorTextMap and then cached, so later changes to the descriptor's
 * dictionary are not reflected.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.ViewModels;

    internal class CEAHDMI3DSpeakerAllocationDescriptorVM : ViewModel,
                                                                ICEAHDMI3DSpeakerAllocationDescriptorVM
    {
        #region Fields
        private readonly ICEAHDMI3DSpeakerAllocationDescriptor _hdmi3DSpeakerAllocationDescriptor;
        private IList<ICEAHDMI3DSpeakerAllocationChannelVM> _speakerAllocations;

        /// <summary>
        /// Gives each 3D channel a short label (Item1) and a full description (Item2). Every enum
        /// member that can appear in the descriptor with a value other than Supported.No must have
        /// an entry here, or the indexer in InitializeSpeakerAllocations throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<SpeakerAllocationChannel3D, Tuple<string,string>> SpeakerAllocationDescriptorTextMap =
            new Dictionary<SpeakerAllocationChannel3D, Tuple<string, string>>()
                {
                    { SpeakerAllocationChannel3D.BC, new Tuple<string, string>("BC:", "Back Center")} , // Back center
                    { SpeakerAllocationChannel3D.BLBR, new Tuple<string, string>("BL/BR:", "Back Left/Back Right")} , // Back left/ Back right
                    { SpeakerAllocationChannel3D.BtFC, new Tuple<string, string>("BtFC:", "Bottom Front Center")} , // Bottom Front center
                    { SpeakerAllocationChannel3D.BtFLBtFR, new Tuple<string, string>("BtFL/BtFR:", "Bottom Front Left/Bottom Front Right")} , // Bottom Front left/Bottom Front Right
                    { SpeakerAllocationChannel3D.FC, new Tuple<string, string>("FC:", "Front Center")} , // Front center
                    { SpeakerAllocationChannel3D.FLCFRC, new Tuple<string, string>("FLC/FRC:", "Front Left Center/Front Right Center")} , // Front Left Center/ Front Right center
                    { SpeakerAllocationChannel3D.FLFR, new Tuple<string, string>("FL/FR:", "Front Left/Front Right")} , // Front left/ Front right
                    { SpeakerAllocationChannel3D.FLWFRW, new Tuple<string, string>("FLW/FRW:", "Front Left Wide/Front Right Wide")} , // Front Left Wide/ Front Right Wide
                    { SpeakerAllocationChannel3D.LFE1, new Tuple<string, string>("LFE1:", "Low Frequency Effect 1")} , // Low Frequency Effect 1
                    { SpeakerAllocationChannel3D.LFE2, new Tuple<string, string>("LFE2:", "Low Frequency Effect 2")} , // Low Frequency Effect 2
                    { SpeakerAllocationChannel3D.LSdLRd, new Tuple<string, string>("LSd/LRd:", "Left Surround Direct/Right Surround Direct")} , // Left surround direct/ Right surround direct
                    { SpeakerAllocationChannel3D.LSRS, new Tuple<string, string>("LS/RS:", "Left Surround/Right Surround")} , // Left surround/ Right surround
                    { SpeakerAllocationChannel3D.SiLSiR, new Tuple<string, string>("SiL/SiR:", "Side Left/Side Right")} , // Side left/ Side right
                    { SpeakerAllocationChannel3D.TpBC, new Tuple<string, string>("TpBC:", "Top Back Center")} , // Top Back center
                    { SpeakerAllocationChannel3D.TpBLTpBR, new Tuple<string, string>("TpBL/TpBR:", "Top Back Left/Top Back Right")} , // Top Back left/ Top Back right
                    { SpeakerAllocationChannel3D.TpC, new Tuple<string, string>("TpC:", "Top Center")} , // Top center
                    { SpeakerAllocationChannel3D.TpFC, new Tuple<string, string>("TpFC:", "Top Front Center")} , // Top Front center
                    { SpeakerAllocationChannel3D.TpFLTpFR, new Tuple<string, string>("TpFL/TpFR:", "Top Front Left/Top Front Right")} , // Top Front left/ Top Front right
                    { SpeakerAllocationChannel3D.TpLSTpRS, new Tuple<string, string>("TpLS/TpRS:", "Top Left Surround/Top Right Surround")} , // Top Left Surround/ Top Right Surround
                    { SpeakerAllocationChannel3D.TpSiLTpSiR, new Tuple<string, string>("TpSiL/TpSiR:", "Top Side Left/Top Side Right")} // Top Side left/ Top Side right
                };
        #endregion
        
        /// <summary>
        /// Uses the parameterless base constructor, so no resource locator is set up here; all
        /// display text in this class is hard-coded.
        /// </summary>
        public CEAHDMI3DSpeakerAllocationDescriptorVM(ICEAHDMI3DSpeakerAllocationDescriptor hdmi3DSpeakerAllocationDescriptor)
        {
            _hdmi3DSpeakerAllocationDescriptor = hdmi3DSpeakerAllocationDescriptor;
        }

        #region Properties

        /// <summary>
        /// Gets the type of the allocation.
        /// </summary>
        public string AllocationType
        {
            get
            {
                // An allocation type outside 0–3 produces an empty string, which is then handed to
                // StringDisplayHelper.GetDisplayString.
                return StringDisplayHelper.GetDisplayString(GetAllocationTypeDisplayText(_hdmi3DSpeakerAllocationDescriptor.AllocationType));
            }
        }

        /// <summary>
        /// Gets a collection of speaker/A's for each channel for which these are supported.
        /// </summary>
        public IList<ICEAHDMI3DSpeakerAllocationChannelVM> SpeakerAllocations
        {
            get
            {
                // The first access builds and stores the list, including the empty list produced
                // when the descriptor has no allocations, and every later access returns that same
                // instance.
                return _speakerAllocations
                       ?? (_speakerAllocations = this.InitializeSpeakerAllocations());
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Maps the allocation-type code to its layout name; for example, 2 gives "22.2-Ch (SMPTE
        /// 2036-2)", and any unmapped code returns string.Empty.
        /// </summary>
        private static string GetAllocationTypeDisplayText(int allocationType)
        {
            switch (allocationType)
            {
                case 0:
                    return @"Reserved";
                case 1:
                    return @"10.2-Ch (ITU-R BS.2159-4)";
                case 2:
                    return @"22.2-Ch (SMPTE 2036-2)";
                case 3:
                    return @"30.2-Ch (IEC 62574)";
            }
            return string.Empty;
        }

        private IList<ICEAHDMI3DSpeakerAllocationChannelVM> InitializeSpeakerAllocations()
        {
            IList<ICEAHDMI3DSpeakerAllocationChannelVM> speakerAllocations = new List<ICEAHDMI3DSpeakerAllocationChannelVM>();

            // A missing allocation dictionary yields an empty list instead of an exception.
            if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations == null)
            {
                return speakerAllocations;
            }

            // Iterating the enum, not the dictionary, makes the output order follow the enum's
            // declared values, whatever order the descriptor's dictionary holds.
            foreach (SpeakerAllocationChannel3D channelType in Enum.GetValues(typeof(SpeakerAllocationChannel3D)))
            {
                if (_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations.ContainsKey(channelType))
                {
                    // Any value other than Supported.No counts as present, so a channel is listed
                    // unless it is explicitly marked No.
                    if (!_hdmi3DSpeakerAllocationDescriptor.SpeakerAllocations[channelType].Equals(Supported.No))
                    {
                        speakerAllocations.Add(new CEAHDMI3DSpeakerAllocationChannelVM
                                                        {
                                                            ChannelLabel = this.SpeakerAllocationDescriptorTextMap[channelType].Item1,
                                                            ChannelDescription = this.SpeakerAllocationDescriptorTextMap[channelType].Item2,
                                                        });
                    }

                }
            }

            return speakerAllocations;
        }
        #endregion
    }
}
