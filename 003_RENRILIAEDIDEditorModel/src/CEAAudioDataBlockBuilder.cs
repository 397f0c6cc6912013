/*
 * Converts the library's audio data blocks into the editor's CEAAudioDataBlock entries and appends
 * them to the CEA block of a shared content DTO. For each source block, Build first computes the
 * payload size from the descriptor counts. It then walks the descriptor arrays, one per audio
 * format family, wrapping each library descriptor in the matching editor descriptor type and
 * copying its format, channel count and format-specific flags. Every wrapped descriptor is stored
 * under its BeginAddress. The DTO is changed in place and also returned, and its CEABlock must
 * already exist before Build runs.
 */
namespace RENRILIA.EDIDEditor.Model
{
    using Lanterex.EDIDLib;

    public class CEAAudioDataBlockBuilder : IEDIDContentDTOBuilder
    {
        /// <summary>
        /// The caller's DTO; Build appends to its existing CEABlock.DataBlocks rather than
        /// replacing them, so blocks added earlier by other code stay in place.
        /// </summary>
        private readonly IEDIDContentDTO _edidContentDTO;
        /// <summary>
        /// Source audio data blocks. Null means there is nothing to add, and each element yields
        /// exactly one editor data block.
        /// </summary>
        private readonly Lanterex.EDIDLib.ICEAAudioDataBlock[] _audioDataBlock;
        /// <summary>
        /// Three bytes per short audio descriptor, the same factor the payload length computation
        /// below multiplies the descriptor count by.
        /// </summary>
        private const int BLOCK_SIZE_3_BYTES = 3;

        /// <summary>
        /// Only stores the two references; nothing is read or checked until Build runs.
        /// </summary>
        public CEAAudioDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.ICEAAudioDataBlock[] audioDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _audioDataBlock = audioDataBlock;
        }

        /// <summary>
        /// Returns the same DTO instance it was given, after appending one CEAAudioDataBlock per
        /// source block in array order.
        /// </summary>
        public IEDIDContentDTO Build()
        {
            // A null array leaves the DTO untouched. An empty array reaches the same result
            // because the loop below never runs.
            if (_audioDataBlock == null)
            {
                return _edidContentDTO;
            }
            foreach (Lanterex.EDIDLib.ICEAAudioDataBlock audioDataBlock2 in _audioDataBlock)
            {
                // The tag codes are cast from library enums to plain ints. PayloadLength adds up
                // the descriptors across all the descriptor arrays and multiplies the total by 3,
                // the byte size of one short audio descriptor. For example, 2 LPCM descriptors
                // plus 1 Code10 descriptor give 3 × 3 = 9 bytes. Because every array's Length is
                // read, none of the arrays may be null, though any of them may be empty.
                CEAAudioDataBlock item = new CEAAudioDataBlock
                {
                    BlockTypeTag = (int)audioDataBlock2.CEADataBlockTagCode,
                    ExtendedTag = (int)audioDataBlock2.ExtendedTagCode,
                    PayloadLength = ((((((((((((((((audioDataBlock2.ShortAudioDescriptorsCode14.Length + audioDataBlock2.ShortAudioDescriptorsCode15.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext4.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext5.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext6.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext7.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext8.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext10.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext11.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext12.Length) + audioDataBlock2.ShortAudioDescriptorsCode15Ext13.Length) + audioDataBlock2.ShortAudioDescriptorsCode2To8.Length) + audioDataBlock2.ShortAudioDescriptorsCode10.Length) + audioDataBlock2.ShortAudioDescriptorsCode11.Length) + audioDataBlock2.ShortAudioDescriptorsCode12.Length) + audioDataBlock2.ShortAudioDescriptorsCode9And13.Length) + audioDataBlock2.ShortAudioDescriptorsLPCM.Length) * 3
                };
                // Empties the descriptor collection before filling it, so it holds only the
                // descriptors added by the loops below, whatever the CEAAudioDataBlock constructor
                // put there.
                item.ShortAudioDescriptors.Clear();
                // LPCM descriptors keep their 16, 20 and 24 bit flags as plain booleans, unlike
                // most formats below, which turn their flags into Supported values.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptorLPCM audioDescriptorLPCM in audioDataBlock2.ShortAudioDescriptorsLPCM)
                {
                    // Each editor descriptor receives the library descriptor in its constructor.
                    // Its main fields are then set explicitly from the same source through the
                    // initializer.
                    CEAShortAudioDescriptorLPCM value = new CEAShortAudioDescriptorLPCM(audioDescriptorLPCM)
                    {
                        AudioFormat = (int)audioDescriptorLPCM.AudioFormat,
                        MaxChannels = audioDescriptorLPCM.MaxChannel,
                        Is16BitSupported = audioDescriptorLPCM.SupportedBitRate_16_Bit,
                        Is20BitSupported = audioDescriptorLPCM.SupportedBitRate_20_Bit,
                        Is24BitSupported = audioDescriptorLPCM.SupportedBitRate_24_Bit
                    };
                    // All loops add into this one collection with the same key scheme, so
                    // descriptors of different formats sit side by side, keyed by their
                    // BeginAddress.
                    item.ShortAudioDescriptors.Add(audioDescriptorLPCM.BeginAddress, value);
                }
                // Formats 2 to 8 carry a maximum bitrate, copied unchanged from BitRate.
                foreach (ICEAShortAudioDescriptor28 audioDescriptor in audioDataBlock2.ShortAudioDescriptorsCode2To8)
                {
                    CEAShortAudioDescriptor2To8 value2 = new CEAShortAudioDescriptor2To8(audioDescriptor)
                    {
                        AudioFormat = (int)audioDescriptor.AudioFormat,
                        MaxChannels = audioDescriptor.MaxChannel,
                        MaximumBitrate = audioDescriptor.BitRate
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor.BeginAddress, value2);
                }
                // A flag of true maps to Supported.Yes and false maps to Supported.No. The same
                // mapping is used for every Supported field in this method.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor10 audioDescriptor2 in audioDataBlock2.ShortAudioDescriptorsCode10)
                {
                    CEAShortAudioDescriptor10 value3 = new CEAShortAudioDescriptor10(audioDescriptor2)
                    {
                        AudioFormat = (int)audioDescriptor2.AudioFormat,
                        MaxChannels = audioDescriptor2.MaxChannel,
                        DolbyAtmos_Supported = ((!audioDescriptor2.DolbyAtmos_Supported) ? Supported.No : Supported.Yes),
                        ACMOD28_Supported = ((!audioDescriptor2.ACMod28_Supported) ? Supported.No : Supported.Yes)
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor2.BeginAddress, value3);
                }
                // The DTS_HD_Master_Audio and DTS_X flags follow the same true-to-Yes mapping as
                // the Code10 flags.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor11 audioDescriptor3 in audioDataBlock2.ShortAudioDescriptorsCode11)
                {
                    CEAShortAudioDescriptor11 value4 = new CEAShortAudioDescriptor11(audioDescriptor3)
                    {
                        AudioFormat = (int)audioDescriptor3.AudioFormat,
                        MaxChannels = audioDescriptor3.MaxChannel,
                        DTS_HD_Master_Audio = ((!audioDescriptor3.DTS_HD_Master_Audio_Supported) ? Supported.No : Supported.Yes),
                        DTS_X = ((!audioDescriptor3.DTS_X_Supported) ? Supported.No : Supported.Yes)
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor3.BeginAddress, value4);
                }
                // Code12 converts EMDF_HashCollection_Optional to the Optional enum rather than
                // Supported: true gives Optional.Yes and false gives Optional.No.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor12 audioDescriptor4 in audioDataBlock2.ShortAudioDescriptorsCode12)
                {
                    CEAShortAudioDescriptor12 value5 = new CEAShortAudioDescriptor12(audioDescriptor4)
                    {
                        AudioFormat = (int)audioDescriptor4.AudioFormat,
                        MaxChannels = audioDescriptor4.MaxChannel,
                        DolbyAtmos_Supported = ((!audioDescriptor4.DolbyAtmos_Supported) ? Supported.No : Supported.Yes),
                        EMDFHashCalculation_Optional = (audioDescriptor4.EMDF_HashCollection_Optional ? Optional.Yes : Optional.No)
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor4.BeginAddress, value5);
                }
                // Codes 9 and 13 share one type, and their format-dependent value is copied
                // through from DependentAudioCodeFormat without being interpreted here.
                foreach (ICEAShortAudioDescriptor913 audioDescriptor5 in audioDataBlock2.ShortAudioDescriptorsCode9And13)
                {
                    CEAShortAudioDescriptor9To13 value6 = new CEAShortAudioDescriptor9To13(audioDescriptor5)
                    {
                        AudioFormat = (int)audioDescriptor5.AudioFormat,
                        MaxChannels = audioDescriptor5.MaxChannel,
                        AudioFormatCodeDependentValue = audioDescriptor5.DependentAudioCodeFormat
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor5.BeginAddress, value6);
                }
                // Code14 copies Profile and Reserved unchanged alongside format and channels.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor14 audioDescriptor6 in audioDataBlock2.ShortAudioDescriptorsCode14)
                {
                    CEAShortAudioDescriptor14 value7 = new CEAShortAudioDescriptor14(audioDescriptor6)
                    {
                        AudioFormat = (int)audioDescriptor6.AudioFormat,
                        MaxChannels = audioDescriptor6.MaxChannel,
                        Profile = audioDescriptor6.Profile,
                        Reserved = audioDescriptor6.Reserved
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor6.BeginAddress, value7);
                }
                // Plain Code15 descriptors keep only the extension code. The Ext arrays below each
                // have their own type with extra fields.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15 audioDescriptor7 in audioDataBlock2.ShortAudioDescriptorsCode15)
                {
                    CEAShortAudioDescriptor15 value8 = new CEAShortAudioDescriptor15(audioDescriptor7)
                    {
                        AudioFormat = (int)audioDescriptor7.AudioFormat,
                        MaxChannels = audioDescriptor7.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor7.AudioCodeFormatExtension
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor7.BeginAddress, value8);
                }
                // Ext4, Ext5 and Ext6 share the same field set: the extension code plus the
                // 1024-sample and 960-sample flags.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt4 audioDescriptor8 in audioDataBlock2.ShortAudioDescriptorsCode15Ext4)
                {
                    CEAShortAudioDescriptor15Cxt4 value9 = new CEAShortAudioDescriptor15Cxt4(audioDescriptor8)
                    {
                        AudioFormat = (int)audioDescriptor8.AudioFormat,
                        MaxChannels = audioDescriptor8.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor8.AudioCodeFormatExtension,
                        Is1024SamplesSupported = ((!audioDescriptor8.IsSupported1024Samples) ? Supported.No : Supported.Yes),
                        Is960SamplesSupported = ((!audioDescriptor8.IsSupported960Samples) ? Supported.No : Supported.Yes)
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor8.BeginAddress, value9);
                }
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt5 audioDescriptor9 in audioDataBlock2.ShortAudioDescriptorsCode15Ext5)
                {
                    CEAShortAudioDescriptor15Cxt5 value10 = new CEAShortAudioDescriptor15Cxt5(audioDescriptor9)
                    {
                        AudioFormat = (int)audioDescriptor9.AudioFormat,
                        MaxChannels = audioDescriptor9.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor9.AudioCodeFormatExtension,
                        Is1024SamplesSupported = ((!audioDescriptor9.IsSupported1024Samples) ? Supported.No : Supported.Yes),
                        Is960SamplesSupported = ((!audioDescriptor9.IsSupported960Samples) ? Supported.No : Supported.Yes)
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor9.BeginAddress, value10);
                }
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt6 audioDescriptor10 in audioDataBlock2.ShortAudioDescriptorsCode15Ext6)
                {
                    CEAShortAudioDescriptor15Cxt6 value11 = new CEAShortAudioDescriptor15Cxt6(audioDescriptor10)
                    {
                        AudioFormat = (int)audioDescriptor10.AudioFormat,
                        MaxChannels = audioDescriptor10.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor10.AudioCodeFormatExtension,
                        Is1024SamplesSupported = ((!audioDescriptor10.IsSupported1024Samples) ? Supported.No : Supported.Yes),
                        Is960SamplesSupported = ((!audioDescriptor10.IsSupported960Samples) ? Supported.No : Supported.Yes)
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor10.BeginAddress, value11);
                }
                // Ext7, like Ext11 and Ext12 further down, copies only the extension code.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt7 audioDescriptor11 in audioDataBlock2.ShortAudioDescriptorsCode15Ext7)
                {
                    CEAShortAudioDescriptor15Cxt7 value12 = new CEAShortAudioDescriptor15Cxt7(audioDescriptor11)
                    {
                        AudioFormat = (int)audioDescriptor11.AudioFormat,
                        MaxChannels = audioDescriptor11.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor11.AudioCodeFormatExtension
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor11.BeginAddress, value12);
                }
                // Ext8 and Ext10 add an MPS flag to the two sample-count flags.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt8 audioDescriptor12 in audioDataBlock2.ShortAudioDescriptorsCode15Ext8)
                {
                    CEAShortAudioDescriptor15Cxt8 value13 = new CEAShortAudioDescriptor15Cxt8(audioDescriptor12)
                    {
                        AudioFormat = (int)audioDescriptor12.AudioFormat,
                        MaxChannels = audioDescriptor12.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor12.AudioCodeFormatExtension,
                        Is1024SamplesSupported = ((!audioDescriptor12.IsSupported1024Samples) ? Supported.No : Supported.Yes),
                        Is960SamplesSupported = ((!audioDescriptor12.IsSupported960Samples) ? Supported.No : Supported.Yes),
                        IsMPSSupported = ((!audioDescriptor12.MPSIsSupported) ? Supported.No : Supported.Yes)
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor12.BeginAddress, value13);
                }
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt10 audioDescriptor13 in audioDataBlock2.ShortAudioDescriptorsCode15Ext10)
                {
                    CEAShortAudioDescriptor15Cxt10 value14 = new CEAShortAudioDescriptor15Cxt10(audioDescriptor13)
                    {
                        AudioFormat = (int)audioDescriptor13.AudioFormat,
                        MaxChannels = audioDescriptor13.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor13.AudioCodeFormatExtension,
                        Is1024SamplesSupported = ((!audioDescriptor13.IsSupported1024Samples) ? Supported.No : Supported.Yes),
                        Is960SamplesSupported = ((!audioDescriptor13.IsSupported960Samples) ? Supported.No : Supported.Yes),
                        IsMPSSupported = ((!audioDescriptor13.MPSIsSupported) ? Supported.No : Supported.Yes)
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor13.BeginAddress, value14);
                }
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt11 audioDescriptor14 in audioDataBlock2.ShortAudioDescriptorsCode15Ext11)
                {
                    CEAShortAudioDescriptor15Cxt11 value15 = new CEAShortAudioDescriptor15Cxt11(audioDescriptor14)
                    {
                        AudioFormat = (int)audioDescriptor14.AudioFormat,
                        MaxChannels = audioDescriptor14.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor14.AudioCodeFormatExtension
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor14.BeginAddress, value15);
                }
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt12 audioDescriptor15 in audioDataBlock2.ShortAudioDescriptorsCode15Ext12)
                {
                    CEAShortAudioDescriptor15Cxt12 value16 = new CEAShortAudioDescriptor15Cxt12(audioDescriptor15)
                    {
                        AudioFormat = (int)audioDescriptor15.AudioFormat,
                        MaxChannels = audioDescriptor15.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor15.AudioCodeFormatExtension
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor15.BeginAddress, value16);
                }
                // Ext13 copies its 24, 20 and 16 bit flags as booleans, the same way the LPCM loop
                // does.
                foreach (Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt13 audioDescriptor16 in audioDataBlock2.ShortAudioDescriptorsCode15Ext13)
                {
                    CEAShortAudioDescriptor15Cxt13 value17 = new CEAShortAudioDescriptor15Cxt13(audioDescriptor16)
                    {
                        AudioFormat = (int)audioDescriptor16.AudioFormat,
                        MaxChannels = audioDescriptor16.MaxChannel,
                        AudioFormatCodeExtension = audioDescriptor16.AudioCodeFormatExtension,
                        Is24BitSupported = audioDescriptor16.SupportedBitRate_24_Bit,
                        Is20BitSupported = audioDescriptor16.SupportedBitRate_20_Bit,
                        Is16BitSupported = audioDescriptor16.SupportedBitRate_16_Bit
                    };
                    item.ShortAudioDescriptors.Add(audioDescriptor16.BeginAddress, value17);
                }
                // This needs _edidContentDTO.CEABlock to be set already. In this code,
                // CEABlockBuilder.BuildHeader and CEABlockDpTemplate.Build are what create it. The
                // block is appended only after all of its descriptors are filled.
                _edidContentDTO.CEABlock.DataBlocks.Add(item);
            }
            return _edidContentDTO;
        }
    }
}
