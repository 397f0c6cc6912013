/*
 * Declares the remaining short audio descriptor variants, each a thin subclass that forwards its
 * matching library descriptor to its base constructor and adds settable properties.
 * CEAShortAudioDescriptor11 and CEAShortAudioDescriptor14 derive from the common base directly,
 * while every Cxt class derives from CEAShortAudioDescriptor15 and so also carries its format-code
 * extension. Several Cxt classes add no members, and others each declare their own copies of the
 * same sample-count flags, so code that reads those flags must test each concrete type or
 * interface separately.
 */
namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Pairs a format-dependent integer with two Supported flags that are set independently, so
    /// both, either or neither may be marked.
    /// </summary>
    public class CEAShortAudioDescriptor11 : CEAShortAudioDescriptor, ICEAShortAudioDescriptor11
    {
        public CEAShortAudioDescriptor11(Lanterex.EDIDLib.ICEAShortAudioDescriptor11 sad) : base(sad)
        {
        }
        public int AudioFormatCodeDependentValue
        {
            get;
            set;
        }

        public Supported DTS_HD_Master_Audio
        {
            get;
            set;
        }

        public Supported DTS_X
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds Profile and Reserved as plain integers with no range enforced here, so any int a
    /// caller sets is kept as is.
    /// </summary>
    public class CEAShortAudioDescriptor14 : CEAShortAudioDescriptor, ICEAShortAudioDescriptor14
    {
        public CEAShortAudioDescriptor14(Lanterex.EDIDLib.ICEAShortAudioDescriptor14 sad) : base(sad)
        {
        }
        public int Profile
        {
            get;
            set;
        }

        public int Reserved
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Declares the same three bit-depth flags as CEAShortAudioDescriptorLPCM, but on its own, so
    /// the two types share no base for them, and it also inherits AudioFormatCodeExtension.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt13 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt13
    {
        public CEAShortAudioDescriptor15Cxt13(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt13 sad) : base(sad)
        {
        }
        public bool Is24BitSupported
        {
            get;
            set;
        }

        public bool Is20BitSupported
        {
            get;
            set;
        }

        public bool Is16BitSupported
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Adds nothing to CEAShortAudioDescriptor15, so only the type and its interface set it apart.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt12 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt12
    {
        public CEAShortAudioDescriptor15Cxt12(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt12 sad) : base(sad)
        {
        }
    }

    /// <summary>
    /// Like CEAShortAudioDescriptor15Cxt12, this differs from the base only by type and interface.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt11 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt11
    {
        public CEAShortAudioDescriptor15Cxt11(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt11 sad) : base(sad)
        {
        }
    }

    /// <summary>
    /// Holds three Supported flags, two for sample counts and one for MPS, and each is set on its
    /// own.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt10 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt10
    {
        public CEAShortAudioDescriptor15Cxt10(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt10 sad) : base(sad)
        {
        }
        public Supported Is1024SamplesSupported
        {
            get;
            set;
        }

        public Supported Is960SamplesSupported
        {
            get;
            set;
        }

        public Supported IsMPSSupported
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Declares the same three flags as CEAShortAudioDescriptor15Cxt10, but as separate members, so
    /// a value set on one type is not visible through the other.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt8 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt8
    {
        public CEAShortAudioDescriptor15Cxt8(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt8 sad) : base(sad)
        {
        }
        public Supported Is1024SamplesSupported
        {
            get;
            set;
        }

        public Supported Is960SamplesSupported
        {
            get;
            set;
        }

        public Supported IsMPSSupported
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Has no members beyond the base, so only the type tells it apart.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt7 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt7
    {
        public CEAShortAudioDescriptor15Cxt7(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt7 sad) : base(sad)
        {
        }
    }

    /// <summary>
    /// Carries only the two sample-count flags, without the MPS flag found on the Cxt8 and Cxt10
    /// types.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt6 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt6
    {
        public CEAShortAudioDescriptor15Cxt6(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt6 sad) : base(sad)
        {
        }
        public Supported Is1024SamplesSupported
        {
            get;
            set;
        }

        public Supported Is960SamplesSupported
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Declares the same two flags as Cxt6 a second time.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt5 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt5
    {
        public CEAShortAudioDescriptor15Cxt5(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt5 sad) : base(sad)
        {
        }
        public Supported Is1024SamplesSupported
        {
            get;
            set;
        }

        public Supported Is960SamplesSupported
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Declares the same two flags as Cxt5 and Cxt6.
    /// </summary>
    public class CEAShortAudioDescriptor15Cxt4 : CEAShortAudioDescriptor15, ICEAShortAudioDescriptor15Cxt4
    {
        public CEAShortAudioDescriptor15Cxt4(Lanterex.EDIDLib.ICEAShortAudioDescriptor15Cxt4 sad) : base(sad)
        {
        }
        public Supported Is1024SamplesSupported
        {
            get;
            set;
        }

        public Supported Is960SamplesSupported
        {
            get;
            set;
        }
    }
}
