// Stand-in for the maker's EDID library (Lanterex.EDIDLib): CTA-861 audio data blocks (short audio descriptors
// and their format variants), speaker allocation, HDMI audio, room configuration and speaker location blocks.
using System.Collections.Generic;
using System.Linq;

namespace Lanterex.EDIDLib
{
    /// <summary>Audio format code (byte 0 bits 6-3 of a short audio descriptor).</summary>
    public enum DescriptorAudioFormatCode
    {
        LPCM = 1, AC3 = 2, MPEG1 = 3, MP3 = 4, MPEG2 = 5, AACLC = 6, DTS = 7, ATRAC = 8, AudioFormatCode9To13 = 9,
        EnhancedAC3 = 10, DTSHD = 11, MAT = 12, DST = 13, WMAPro = 14, Extension = 15
    }

    public interface ICEAAudioDataBlock : ICEADataBlockBase
    {
        private T[] Sads<T>(System.Func<ICEAShortAudioDescriptor, bool> match) =>
            ((CEADataBlock)this).AllSADs().Where(match).OfType<T>().ToArray();
        private T[] Ext<T>(int code) => Sads<T>(d => d is ICEAShortAudioDescriptor15 x && x.AudioCodeFormatExtension == code);

        ICEAShortAudioDescriptorLPCM[] ShortAudioDescriptorsLPCM => Sads<ICEAShortAudioDescriptorLPCM>(d => true);
        ICEAShortAudioDescriptor28[] ShortAudioDescriptorsCode2To8 => Sads<ICEAShortAudioDescriptor28>(d => true);
        ICEAShortAudioDescriptor913[] ShortAudioDescriptorsCode9And13 => Sads<ICEAShortAudioDescriptor913>(d => true);
        ICEAShortAudioDescriptor10[] ShortAudioDescriptorsCode10 => Sads<ICEAShortAudioDescriptor10>(d => true);
        ICEAShortAudioDescriptor11[] ShortAudioDescriptorsCode11 => Sads<ICEAShortAudioDescriptor11>(d => true);
        ICEAShortAudioDescriptor12[] ShortAudioDescriptorsCode12 => Sads<ICEAShortAudioDescriptor12>(d => true);
        ICEAShortAudioDescriptor14[] ShortAudioDescriptorsCode14 => Sads<ICEAShortAudioDescriptor14>(d => true);
        /// <summary>Code 15 descriptors whose extension code has no interface of its own.</summary>
        ICEAShortAudioDescriptor15[] ShortAudioDescriptorsCode15 =>
            Sads<ICEAShortAudioDescriptor15>(d => d is ICEAShortAudioDescriptor15 x && !new[] { 4, 5, 6, 7, 8, 10, 11, 12, 13 }.Contains(x.AudioCodeFormatExtension));
        ICEAShortAudioDescriptor15Cxt4[] ShortAudioDescriptorsCode15Ext4 => Ext<ICEAShortAudioDescriptor15Cxt4>(4);
        ICEAShortAudioDescriptor15Cxt5[] ShortAudioDescriptorsCode15Ext5 => Ext<ICEAShortAudioDescriptor15Cxt5>(5);
        ICEAShortAudioDescriptor15Cxt6[] ShortAudioDescriptorsCode15Ext6 => Ext<ICEAShortAudioDescriptor15Cxt6>(6);
        ICEAShortAudioDescriptor15Cxt7[] ShortAudioDescriptorsCode15Ext7 => Ext<ICEAShortAudioDescriptor15Cxt7>(7);
        ICEAShortAudioDescriptor15Cxt8[] ShortAudioDescriptorsCode15Ext8 => Ext<ICEAShortAudioDescriptor15Cxt8>(8);
        ICEAShortAudioDescriptor15Cxt10[] ShortAudioDescriptorsCode15Ext10 => Ext<ICEAShortAudioDescriptor15Cxt10>(10);
        ICEAShortAudioDescriptor15Cxt11[] ShortAudioDescriptorsCode15Ext11 => Ext<ICEAShortAudioDescriptor15Cxt11>(11);
        ICEAShortAudioDescriptor15Cxt12[] ShortAudioDescriptorsCode15Ext12 => Ext<ICEAShortAudioDescriptor15Cxt12>(12);
        ICEAShortAudioDescriptor15Cxt13[] ShortAudioDescriptorsCode15Ext13 => Ext<ICEAShortAudioDescriptor15Cxt13>(13);
    }

    /// <summary>3-byte short audio descriptor: format and channels-1 in byte 0, sample rates in byte 1, format-specific byte 2.</summary>
    public interface ICEAShortAudioDescriptor : IEDIDCell
    {
        DescriptorAudioFormatCode AudioFormat => (DescriptorAudioFormatCode)(this.B(0) >> 3 & 0xF);
        int MaxChannel => (this.B(0) & 7) + 1;
        bool SupportedFrequency_32_kHz => this.Bit(1, 0);
        bool SupportedFrequency_44_1_kHz => this.Bit(1, 1);
        bool SupportedFrequency_48_kHz => this.Bit(1, 2);
        bool SupportedFrequency_88_2_kHz => this.Bit(1, 3);
        bool SupportedFrequency_96_kHz => this.Bit(1, 4);
        bool SupportedFrequency_176_4_kHz => this.Bit(1, 5);
        bool SupportedFrequency_192_kHz => this.Bit(1, 6);
    }

    public interface ICEAShortAudioDescriptorLPCM : ICEAShortAudioDescriptor
    {
        bool SupportedBitRate_16_Bit => this.Bit(2, 0);
        bool SupportedBitRate_20_Bit => this.Bit(2, 1);
        bool SupportedBitRate_24_Bit => this.Bit(2, 2);
    }
    /// <summary>Codes 2-8: maximum bit rate in kbit/s (byte 2 times 8).</summary>
    public interface ICEAShortAudioDescriptor28 : ICEAShortAudioDescriptor { int BitRate => this.B(2) * 8; }
    public interface ICEAShortAudioDescriptor913 : ICEAShortAudioDescriptor { int DependentAudioCodeFormat => this.B(2); }
    public interface ICEAShortAudioDescriptor10 : ICEAShortAudioDescriptor { bool DolbyAtmos_Supported => this.Bit(2, 0); bool ACMod28_Supported => this.Bit(2, 1); }
    public interface ICEAShortAudioDescriptor11 : ICEAShortAudioDescriptor { bool DTS_HD_Master_Audio_Supported => this.Bit(2, 0); bool DTS_X_Supported => this.Bit(2, 1); }
    public interface ICEAShortAudioDescriptor12 : ICEAShortAudioDescriptor { bool DolbyAtmos_Supported => this.Bit(2, 0); bool EMDF_HashCollection_Optional => this.Bit(2, 1); }
    public interface ICEAShortAudioDescriptor14 : ICEAShortAudioDescriptor { int Profile => this.B(2) & 7; int Reserved => this.B(2) >> 3; }
    public interface ICEAShortAudioDescriptor15 : ICEAShortAudioDescriptor { int AudioCodeFormatExtension => this.B(2) >> 3; }
    public interface ICEAShortAudioDescriptor15Cxt4 : ICEAShortAudioDescriptor15 { bool IsSupported1024Samples => this.Bit(2, 2); bool IsSupported960Samples => this.Bit(2, 1); }
    public interface ICEAShortAudioDescriptor15Cxt5 : ICEAShortAudioDescriptor15 { bool IsSupported1024Samples => this.Bit(2, 2); bool IsSupported960Samples => this.Bit(2, 1); }
    public interface ICEAShortAudioDescriptor15Cxt6 : ICEAShortAudioDescriptor15 { bool IsSupported1024Samples => this.Bit(2, 2); bool IsSupported960Samples => this.Bit(2, 1); }
    public interface ICEAShortAudioDescriptor15Cxt7 : ICEAShortAudioDescriptor15 { }
    public interface ICEAShortAudioDescriptor15Cxt8 : ICEAShortAudioDescriptor15 { bool IsSupported1024Samples => this.Bit(2, 2); bool IsSupported960Samples => this.Bit(2, 1); bool MPSIsSupported => this.Bit(2, 0); }
    public interface ICEAShortAudioDescriptor15Cxt10 : ICEAShortAudioDescriptor15 { bool IsSupported1024Samples => this.Bit(2, 2); bool IsSupported960Samples => this.Bit(2, 1); bool MPSIsSupported => this.Bit(2, 0); }
    public interface ICEAShortAudioDescriptor15Cxt11 : ICEAShortAudioDescriptor15 { }
    public interface ICEAShortAudioDescriptor15Cxt12 : ICEAShortAudioDescriptor15 { }
    public interface ICEAShortAudioDescriptor15Cxt13 : ICEAShortAudioDescriptor15 { bool SupportedBitRate_16_Bit => this.Bit(2, 0); bool SupportedBitRate_20_Bit => this.Bit(2, 1); bool SupportedBitRate_24_Bit => this.Bit(2, 2); }

    internal class ShortAudioDescriptor : Cell
    {
        private class Lpcm : ShortAudioDescriptor, ICEAShortAudioDescriptorLPCM { public Lpcm(byte[] b, int at) : base(b, at) { } }
        private class C28 : ShortAudioDescriptor, ICEAShortAudioDescriptor28 { public C28(byte[] b, int at) : base(b, at) { } }
        private class C913 : ShortAudioDescriptor, ICEAShortAudioDescriptor913 { public C913(byte[] b, int at) : base(b, at) { } }
        private class C10 : ShortAudioDescriptor, ICEAShortAudioDescriptor10 { public C10(byte[] b, int at) : base(b, at) { } }
        private class C11 : ShortAudioDescriptor, ICEAShortAudioDescriptor11 { public C11(byte[] b, int at) : base(b, at) { } }
        private class C12 : ShortAudioDescriptor, ICEAShortAudioDescriptor12 { public C12(byte[] b, int at) : base(b, at) { } }
        private class C14 : ShortAudioDescriptor, ICEAShortAudioDescriptor14 { public C14(byte[] b, int at) : base(b, at) { } }
        private class C15 : ShortAudioDescriptor, ICEAShortAudioDescriptor15 { public C15(byte[] b, int at) : base(b, at) { } }
        private class X4 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt4 { public X4(byte[] b, int at) : base(b, at) { } }
        private class X5 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt5 { public X5(byte[] b, int at) : base(b, at) { } }
        private class X6 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt6 { public X6(byte[] b, int at) : base(b, at) { } }
        private class X7 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt7 { public X7(byte[] b, int at) : base(b, at) { } }
        private class X8 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt8 { public X8(byte[] b, int at) : base(b, at) { } }
        private class X10 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt10 { public X10(byte[] b, int at) : base(b, at) { } }
        private class X11 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt11 { public X11(byte[] b, int at) : base(b, at) { } }
        private class X12 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt12 { public X12(byte[] b, int at) : base(b, at) { } }
        private class X13 : ShortAudioDescriptor, ICEAShortAudioDescriptor15Cxt13 { public X13(byte[] b, int at) : base(b, at) { } }
        private class Other : ShortAudioDescriptor, ICEAShortAudioDescriptor { public Other(byte[] b, int at) : base(b, at) { } }

        private ShortAudioDescriptor(byte[] b, int at) : base(b, at, 3) { }

        public static ICEAShortAudioDescriptor Create(byte[] b, int at)
        {
            int code = b[at] >> 3 & 0xF;
            if (code == 1) return new Lpcm(b, at);
            if (code >= 2 && code <= 8) return new C28(b, at);
            if (code == 9 || code == 13) return new C913(b, at);
            if (code == 10) return new C10(b, at);
            if (code == 11) return new C11(b, at);
            if (code == 12) return new C12(b, at);
            if (code == 14) return new C14(b, at);
            if (code != 15) return new Other(b, at);
            switch (b[at + 2] >> 3)
            {
                case 4: return new X4(b, at);
                case 5: return new X5(b, at);
                case 6: return new X6(b, at);
                case 7: return new X7(b, at);
                case 8: return new X8(b, at);
                case 10: return new X10(b, at);
                case 11: return new X11(b, at);
                case 12: return new X12(b, at);
                case 13: return new X13(b, at);
                default: return new C15(b, at);
            }
        }
    }

    // ---------------- speaker allocation (tag 4): byte 1 bits FL/FR..FLW/FRW, byte 2 bits FLH/FRH, TC, FCH ----------------
    public enum FL_FR_Channel { NotSupported, Supported } public enum LFE_Channel { NotSupported, Supported } public enum FC_Channel { NotSupported, Supported }
    public enum RL_RR_Channel { NotSupported, Supported } public enum RC_Channel { NotSupported, Supported } public enum FLC_FRC_Channel { NotSupported, Supported }
    public enum RLC_RRC_Channel { NotSupported, Supported } public enum FLW_FRW_Channel { NotSupported, Supported } public enum FLH_FRH_Channel { NotSupported, Supported }
    public enum TC_Channel { NotSupported, Supported } public enum FCH_Channel { NotSupported, Supported }

    public interface ICEASpeakerAllocationDataBlock : ICEADataBlockBase
    {
        FL_FR_Channel FL_FR_Channel { get => (FL_FR_Channel)(this.B(1) & 1); set => this.SetBit(1, 0, value != 0); }
        LFE_Channel LFE_Channel { get => (LFE_Channel)(this.B(1) >> 1 & 1); set => this.SetBit(1, 1, value != 0); }
        FC_Channel FC_Channel { get => (FC_Channel)(this.B(1) >> 2 & 1); set => this.SetBit(1, 2, value != 0); }
        RL_RR_Channel RL_RR_Channel { get => (RL_RR_Channel)(this.B(1) >> 3 & 1); set => this.SetBit(1, 3, value != 0); }
        RC_Channel RC_Channel { get => (RC_Channel)(this.B(1) >> 4 & 1); set => this.SetBit(1, 4, value != 0); }
        FLC_FRC_Channel FLC_FRC_Channel { get => (FLC_FRC_Channel)(this.B(1) >> 5 & 1); set => this.SetBit(1, 5, value != 0); }
        RLC_RRC_Channel RLC_RRC_Channel { get => (RLC_RRC_Channel)(this.B(1) >> 6 & 1); set => this.SetBit(1, 6, value != 0); }
        FLW_FRW_Channel FLW_FRW_Channel { get => (FLW_FRW_Channel)(this.B(1) >> 7 & 1); set => this.SetBit(1, 7, value != 0); }
        FLH_FRH_Channel FLH_FRH_Channel { get => (FLH_FRH_Channel)(this.B(2) & 1); set => this.SetBit(2, 0, value != 0); }
        TC_Channel TC_Channel { get => (TC_Channel)(this.B(2) >> 1 & 1); set => this.SetBit(2, 1, value != 0); }
        FCH_Channel FCH_Channel { get => (FCH_Channel)(this.B(2) >> 2 & 1); set => this.SetBit(2, 2, value != 0); }
    }

    // ---------------- HDMI audio data block (extended tag 18) ----------------
    public enum NonMixed { Unsupported, Supported }

    public interface ICEAHdmiAudioDataBlock : ICEADataBlockBase
    {
        /// <summary>Max_Stream_Count-1 (byte 2 bits 1-0).</summary>
        int MaxStreamCount => this.B(2) & 3;
        NonMixed NonMixed => (NonMixed)(this.B(2) >> 2 & 1);
        /// <summary>The 4-byte HDMI 3D audio descriptors (their count is byte 3 bits 2-0).</summary>
        ICEAShortAudioDescriptor[] ShortAudioDescriptors =>
            Enumerable.Range(0, this.B(3) & 7).Where(i => 4 + 4 * i + 4 <= this.Len())
                .Select(i => (ICEAShortAudioDescriptor)new Hdmi3DAudioDescriptor((Cell)this, 4 + 4 * i)).ToArray();
        /// <summary>The 4-byte 3D speaker allocation descriptor after the audio descriptors.</summary>
        ICEAHdmi3DSpeakerAllocationDescriptor SpeakerAllocationDescriptor
        {
            get
            {
                int at = 4 + 4 * (this.B(3) & 7);
                return at + 4 <= this.Len() ? new Hdmi3DSpeakerAllocation(((Cell)this).Buffer, BeginAddress + at) : null;
            }
        }
    }

    /// <summary>HDMI 3D audio descriptor: format (byte 0 bits 3-0), channels-1 (byte 1 bits 4-0), rates (byte 2), format byte 3.</summary>
    internal class Hdmi3DAudioDescriptor : Cell, ICEAShortAudioDescriptorLPCM, ICEAShortAudioDescriptor913
    {
        public Hdmi3DAudioDescriptor(Cell block, int offset) : base(block.Buffer, block.BeginAddress + offset, 4) { }

        private int Code => this.B(0) & 0xF;
        public DescriptorAudioFormatCode AudioFormat => Code == 13 ? DescriptorAudioFormatCode.AudioFormatCode9To13 : (DescriptorAudioFormatCode)Code;
        public int MaxChannel => (this.B(1) & 0x1F) + 1;
        public bool SupportedFrequency_32_kHz => this.Bit(2, 0);
        public bool SupportedFrequency_44_1_kHz => this.Bit(2, 1);
        public bool SupportedFrequency_48_kHz => this.Bit(2, 2);
        public bool SupportedFrequency_88_2_kHz => this.Bit(2, 3);
        public bool SupportedFrequency_96_kHz => this.Bit(2, 4);
        public bool SupportedFrequency_176_4_kHz => this.Bit(2, 5);
        public bool SupportedFrequency_192_kHz => this.Bit(2, 6);
        public bool SupportedBitRate_16_Bit => this.Bit(3, 0);
        public bool SupportedBitRate_20_Bit => this.Bit(3, 1);
        public bool SupportedBitRate_24_Bit => this.Bit(3, 2);
        public int DependentAudioCodeFormat => this.B(3);
    }

    public enum FL_FR_3D { No, Yes, SupportedFL_FR_3D_Support = Yes } public enum LFE1_3D { No, Yes, SupportedLFE1_3D_Support = Yes }
    public enum FC_3D { No, Yes, SupportedFC_3D_Support = Yes } public enum BL_BR_3D { No, Yes, SupportedBL_BR_3D_Support = Yes }
    public enum BC_3D { No, Yes, SupportedBC_3D_Support = Yes } public enum FLC_FRC_3D { No, Yes, SupportedFLC_FRC_3D_Support = Yes }
    public enum FLW_FRW_3D { No, Yes, SupportedFLW_FRW_3D_Support = Yes } public enum TpFL_TpFR_3D { No, Yes, SupportedTpFL_TpFR_3D_Support = Yes }
    public enum TpC_3D { No, Yes, SupportedTpC_3D_Support = Yes } public enum TpFC_3D { No, Yes, SupportedTpFC_3D_Support = Yes }
    public enum LS_RS_3D { No, Yes, SupportedLS_RS_3D_Support = Yes } public enum LFE2_3D { No, Yes, SupportedLFE2_3D_Support = Yes }
    public enum TpBC_3D { No, Yes, SupportedTpBC_3D_Support = Yes } public enum SiL_SiR_3D { No, Yes, SupportedSiL_SiR_3D_Support = Yes }
    public enum TpSiL_TpSiR_3D { No, Yes, SupportedTpSiL_TpSiR_3D_Support = Yes } public enum TpBL_TpBR_3D { No, Yes, SupportedTpBL_TpBR_3D_Support = Yes }
    public enum BtFC_3D { No, Yes, SupportedBtFC_3D_Support = Yes } public enum BtFL_BtFR_3D { No, Yes, SupportedBtFL_BtFR_3D_Support = Yes }
    public enum TpLS_TpRS_3D { No, Yes, SupportedTpLS_TpRS_3D_Support = Yes } public enum LSd_LRd_3D { No, Yes, SupportedLSd_LRd_3D_Support = Yes }
    public enum RLC_RRC { No, Yes } public enum FLW_FRW { No, Yes }

    /// <summary>The 3-byte speaker mask shared by the HDMI 3D speaker allocation and the room configuration block
    /// (byte 0: FL/FR, LFE1, FC, BL/BR, BC, FLC/FRC, RLC/RRC, FLW/FRW; byte 1: TpFL/TpFR, TpC, TpFC, LS/RS, LFE2,
    /// TpBC, SiL/SiR, TpSiL/TpSiR; byte 2: TpBL/TpBR, BtFC, BtFL/BtFR, TpLS/TpRS, LSd/RSd), starting at byte `at`.</summary>
    public interface ISpeakerMask : IEDIDCell
    {
        int MaskAt => 0;
        private int M(int bit) => this.B(MaskAt + bit / 8) >> bit % 8 & 1;
        FL_FR_3D FL_FR_3D => (FL_FR_3D)M(0); LFE1_3D LFE1_3D => (LFE1_3D)M(1); FC_3D FC_3D => (FC_3D)M(2); BL_BR_3D BL_BR_3D => (BL_BR_3D)M(3);
        BC_3D BC_3D => (BC_3D)M(4); FLC_FRC_3D FLC_FRC_3D => (FLC_FRC_3D)M(5); RLC_RRC RLC_RRC => (RLC_RRC)M(6); FLW_FRW_3D FLW_FRW_3D => (FLW_FRW_3D)M(7);
        TpFL_TpFR_3D TpFL_TpFR_3D => (TpFL_TpFR_3D)M(8); TpC_3D TpC_3D => (TpC_3D)M(9); TpFC_3D TpFC_3D => (TpFC_3D)M(10); LS_RS_3D LS_RS_3D => (LS_RS_3D)M(11);
        LFE2_3D LFE2_3D => (LFE2_3D)M(12); TpBC_3D TpBC_3D => (TpBC_3D)M(13); SiL_SiR_3D SiL_SiR_3D => (SiL_SiR_3D)M(14); TpSiL_TpSiR_3D TpSiL_TpSiR_3D => (TpSiL_TpSiR_3D)M(15);
        TpBL_TpBR_3D TpBL_TpBR_3D => (TpBL_TpBR_3D)M(16); BtFC_3D BtFC_3D => (BtFC_3D)M(17); BtFL_BtFR_3D BtFL_BtFR_3D => (BtFL_BtFR_3D)M(18);
        TpLS_TpRS_3D TpLS_TpRS_3D => (TpLS_TpRS_3D)M(19); LSd_LRd_3D LSd_LRd_3D => (LSd_LRd_3D)M(20);
    }

    public interface ICEAHdmi3DSpeakerAllocationDescriptor : ISpeakerMask
    {
        /// <summary>ACAT, byte 3 bits 7-4.</summary>
        int AllocationType => this.B(3) >> 4;
    }

    internal class Hdmi3DSpeakerAllocation : Cell, ICEAHdmi3DSpeakerAllocationDescriptor
    {
        public Hdmi3DSpeakerAllocation(byte[] b, int at) : base(b, at, 4) { }
    }

    // ---------------- room configuration (extended tag 19) and speaker location (20) ----------------
    public enum SLD { No, Yes } public enum Speaker { No, Yes } public enum Display { No, Yes }

    public interface IRoomConfigurationDataBlock : ICEADataBlockBase, ISpeakerMask
    {
        int ISpeakerMask.MaskAt => 3;
        /// <summary>Byte 2 bits 4-0 as stored (speakers minus one).</summary>
        int SpeakerCount => this.B(2) & 0x1F;
        SLD SLD => (SLD)(this.B(2) >> 5 & 1);
        Speaker Speaker => (Speaker)(this.B(2) >> 6 & 1);
        Display Display => (Display)(this.B(2) >> 7 & 1);
        int Xmax => this.B(6); int Ymax => this.B(7); int Zmax => this.B(8);
        int DisplayX => this.B(9); int DisplayY => this.B(10); int DisplayZ => this.B(11);
        FL_FR_3D FL_FR => FL_FR_3D; LFE1_3D LFE1 => LFE1_3D; FC_3D FC => FC_3D; BL_BR_3D BL_BR => BL_BR_3D; BC_3D BC => BC_3D;
        FLC_FRC_3D FLC_FRC => FLC_FRC_3D; FLW_FRW FLW_FRW => (FLW_FRW)FLW_FRW_3D; TpFL_TpFR_3D TpFL_TpFR => TpFL_TpFR_3D; TpC_3D TpC => TpC_3D;
        TpFC_3D TpFC => TpFC_3D; LS_RS_3D LS_RS => LS_RS_3D; LFE2_3D LFE2 => LFE2_3D; TpBC_3D TpBC => TpBC_3D; SiL_SiR_3D SiL_SiR => SiL_SiR_3D;
        TpSiL_TpSiR_3D TpSiL_TpSiR => TpSiL_TpSiR_3D; TpBL_TpBR_3D TpBL_TpBR => TpBL_TpBR_3D; BtFC_3D BtFC => BtFC_3D;
        BtFL_BtFR_3D BtFL_BtFR => BtFL_BtFR_3D; TpLS_TpRS_3D TpLS_TpRS => TpLS_TpRS_3D;
    }

    public interface ISpeakerLocationDataBlock : ICEADataBlockBase
    {
        /// <summary>Descriptors of 2 bytes, or 5 where COORD (byte 0 bit 6) adds X, Y, Z.</summary>
        IList<ISpeakerLocationDescriptor> ListOfSLD
        {
            get
            {
                var data = this.Data();
                var result = new List<ISpeakerLocationDescriptor>();
                for (int i = 0; i + 1 < data.Count; i += (data[i] & 0x40) != 0 ? 5 : 2)
                    result.Add(new SpeakerLocationDescriptor(data.Skip(i).Take(5).ToList()));
                return result;
            }
        }
    }

    public interface ISpeakerLocationDescriptor { int ChannelIndex { get; } bool Active { get; } bool COORD { get; } int SpeakerID { get; } int Coord_X { get; } int Coord_Y { get; } int Coord_Z { get; } }

    internal class SpeakerLocationDescriptor : ISpeakerLocationDescriptor
    {
        public SpeakerLocationDescriptor(IList<int> d)
        {
            ChannelIndex = d[0] & 0x1F;
            Active = (d[0] & 0x20) != 0;
            COORD = (d[0] & 0x40) != 0;
            SpeakerID = d[1] & 0x1F;
            if (COORD && d.Count >= 5)
            {
                Coord_X = d[2];
                Coord_Y = d[3];
                Coord_Z = d[4];
            }
        }

        public int ChannelIndex { get; }
        public bool Active { get; }
        public bool COORD { get; }
        public int SpeakerID { get; }
        public int Coord_X { get; }
        public int Coord_Y { get; }
        public int Coord_Z { get; }
    }
}
