// Stand-in for the maker's Lanterex.CDA device data model: a device's EDID table, its slots held in memory.
using System;
using System.Collections.Generic;
using Lanterex.CDA.Parameter;

namespace Lanterex.CDA.Parameter
{
    /// <summary>One slot of a device's EDID table: the EDID bytes and the timing it was made for.</summary>
    public class EDIDTableNode
    {
        public enum Resolutions { Custom }
        public enum Rates { Custom }
        public enum VideoFormats { None, DVI, HDMI, DisplayPort }
        public enum AudioFormats { None, TwoChannel, MultiChannel }

        public EDIDTableNode(byte[] edid = null)
        {
            EDIDData = new BinaryParameter(edid);
        }

        public BinaryParameter EDIDData { get; private set; }
        public Enum Resolution { get; set; } = Resolutions.Custom;
        public Enum Rate { get; set; } = Rates.Custom;
        public int Horizontal { get; set; }
        public int Vertical { get; set; }
        public IList<double> RefreshRates { get; set; } = new List<double>();
        public VideoFormats VideoFormat { get; set; }
        public AudioFormats AudioFormat { get; set; }
        public bool IsHDTV { get; set; }
        public bool IsInterlaced { get; set; }
    }
}

namespace Lanterex.CDA.Subsystem
{
    public interface IEDIDSubsystem
    {
        bool HasDefaultEDID { get; }
        bool HasDefaultOutputEDID { get; }
        int OutputEDIDStart { get; }
        int OutputEDIDEnd { get; }
        int DefaultEDID { get; }
        int DefaultOutputEDID { get; }
        SortedList<int, EDIDTableNode> AllEDIDSlots { get; }
        SortedList<int, EDIDTableNode> FactoryEDIDSlots { get; }
        SortedList<int, EDIDTableNode> CustomEDIDSlots { get; }
        SortedList<int, EDIDTableNode> OutputEDIDSlots { get; }
        EDIDTableNode GetEDIDTableNodeForEDIDSlot(int slot);
    }

    /// <summary>An EDID table held in memory: factory, custom and output slots added by the host.</summary>
    public class EDIDSubsystem : IEDIDSubsystem
    {
        public bool HasDefaultEDID => DefaultEDID != -1;
        public bool HasDefaultOutputEDID => DefaultOutputEDID != -1;
        public int OutputEDIDStart { get; set; } = -1;
        public int OutputEDIDEnd { get; set; } = -1;
        public int DefaultEDID { get; set; } = -1;
        public int DefaultOutputEDID { get; set; } = -1;
        public SortedList<int, EDIDTableNode> AllEDIDSlots { get; } = new SortedList<int, EDIDTableNode>();
        public SortedList<int, EDIDTableNode> FactoryEDIDSlots { get; } = new SortedList<int, EDIDTableNode>();
        public SortedList<int, EDIDTableNode> CustomEDIDSlots { get; } = new SortedList<int, EDIDTableNode>();
        public SortedList<int, EDIDTableNode> OutputEDIDSlots { get; } = new SortedList<int, EDIDTableNode>();

        public EDIDTableNode GetEDIDTableNodeForEDIDSlot(int slot)
        {
            EDIDTableNode node;
            return AllEDIDSlots.TryGetValue(slot, out node) ? node : null;
        }
    }
}
