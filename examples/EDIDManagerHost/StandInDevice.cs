// Stand-in for the device a configuration program would host the EDID manager for: an EDID table held by
// stubs/Lanterex.CDA (three factory slots, four custom slots, two output slots and the default output slot, where the
// device keeps the EDID of the display on output 1), four inputs and two outputs; a display is connected to each output
// (output 2's has another EDID, so that the common timings of both can be seen). No hardware behind it: values set are kept in memory.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Lanterex.CDA.Parameter;
using Lanterex.CDA.Subsystem;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.VMs;
using RENRILIA.EDIDManager.II.VMs.Flags;
using RENRILIA.EDIDManager.II.VMs.IO;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

namespace EDIDManagerHost
{
    public class StandInDevice
    {
        /// <summary>
        /// Slots 0 to LastInputSlot (6) are the input slots, outputs read slots 7 and 8, and slot 9
        /// is the default output slot. Inputs may select only from 0 to LastInputSlot.
        /// </summary>
        public const int LastInputSlot = 6, OutputSlot1 = 7, OutputSlot2 = 8, DefaultOutputSlot = 9;

        public StandInDevice()
        {
            // DefaultEDID = 0 makes the first factory slot the default, and HasDefaultEDID is true
            // because the value is not -1. OutputEDIDStart and OutputEDIDEnd mark slots 7 to 8 as
            // the output range.
            var subsystem = new EDIDSubsystem { DefaultEDID = 0, DefaultOutputEDID = DefaultOutputSlot, OutputEDIDStart = OutputSlot1, OutputEDIDEnd = OutputSlot2 };
            // The archive must give at least three entries, because indices 1 and 2 are read
            // below. It may give at most seven, or a factory slot would take slot 7 and adding
            // output slot 1 would throw on the duplicate key.
            var factoryEDIDs = ReadFactoryEDIDs();
            for (int slot = 0; slot < factoryEDIDs.Count; slot++)
                AddSlot(subsystem, subsystem.FactoryEDIDSlots, slot, FactoryNode(factoryEDIDs[slot]));
            // Custom slots start where the factory slots end: with three factory EDIDs they are
            // slots 3, 4, 5 and 6, four in all. With seven or more factory EDIDs this loop does
            // not run.
            for (int slot = factoryEDIDs.Count; slot <= LastInputSlot; slot++)
                AddSlot(subsystem, subsystem.CustomEDIDSlots, slot, new EDIDTableNode());
            // Output 1 starts with the second factory EDID and output 2 with the third, so the two
            // displays report different timings.
            AddSlot(subsystem, subsystem.OutputEDIDSlots, OutputSlot1, new EDIDTableNode(factoryEDIDs[1]));
            AddSlot(subsystem, subsystem.OutputEDIDSlots, OutputSlot2, new EDIDTableNode(factoryEDIDs[2]));
            // The default output slot goes into AllEDIDSlots only, not into OutputEDIDSlots. It is
            // found by its number but not listed among the output slots, and it holds the same
            // EDID as output 1.
            subsystem.AllEDIDSlots.Add(DefaultOutputSlot, new EDIDTableNode(factoryEDIDs[1]));
            Subsystem = subsystem;

            // The lambda reads IsConnected each time it is called, not once here, so setting
            // IsConnected later changes what the condition reports.
            Connected = new ConditionDelegate(() => IsConnected);
            Table = new EDIDTableVM(EDIDLibraryFolders.All, subsystem);
            // Four inputs, named Input 1 to Input 4, each with its own selection parameter over
            // the shared table.
            Inputs = new System.Collections.ObjectModel.ObservableCollection<IEDIDInputVM>(
                Enumerable.Range(1, 4).Select(i => (IEDIDInputVM)new DeviceInputVM(Table, "Input " + i)));
            Outputs = new System.Collections.ObjectModel.ObservableCollection<IEDIDOutputVM>
            {
                new DeviceOutputVM(Table, "Output 1", OutputSlot1, true),
                new DeviceOutputVM(Table, "Output 2", OutputSlot2, true)
            };
        }

        public bool IsConnected { get; set; } = true;
        public ConditionDelegate Connected { get; }
        public EDIDSubsystem Subsystem { get; }
        public IEDIDTable Table { get; }
        public System.Collections.ObjectModel.ObservableCollection<IEDIDInputVM> Inputs { get; }
        public System.Collections.ObjectModel.ObservableCollection<IEDIDOutputVM> Outputs { get; }

        /// <summary>
        /// Each slot goes into its kind's list and into AllEDIDSlots under the same number.
        /// SortedList.Add throws ArgumentException if that number is already in either list.
        /// </summary>
        private static void AddSlot(EDIDSubsystem subsystem, SortedList<int, EDIDTableNode> kind, int slot, EDIDTableNode node)
        {
            kind.Add(slot, node);
            subsystem.AllEDIDSlots.Add(slot, node);
        }

        /// <summary>A factory slot knows its timing and formats, as a device's factory table does.</summary>
        private static EDIDTableNode FactoryNode(byte[] edid)
        {
            // The EDID is parsed once to fill the node's timing fields. The enum casts take each
            // rank as the enum's underlying int, so a video rank of 2 gives HDMI; a rank outside
            // the named values gives an unnamed enum value rather than an exception.
            var file = EDIDVMFactory.CreateEDIDVM(edid);
            return new EDIDTableNode(edid)
            {
                Horizontal = file.HorizontalResolution,
                Vertical = file.VerticalResolution,
                RefreshRates = file.RefreshRates,
                VideoFormat = (EDIDTableNode.VideoFormats)file.VideoFormatRank,
                AudioFormat = (EDIDTableNode.AudioFormats)file.AudioFormatRank,
                IsHDTV = file.IsHDTVResolution,
                IsInterlaced = file.IsInterlaced
            };
        }

        private static List<byte[]> ReadFactoryEDIDs()
        {
            // GetManifestResourceStream returns null when no embedded resource has exactly this
            // name, and ZipArchive then throws ArgumentNullException.
            using (var zip = new ZipArchive(typeof(StandInDevice).Assembly.GetManifestResourceStream("FactoryEDIDs.zip")))
            {
                // Entries are sorted by full name, so slot numbers follow the file names rather
                // than the archive's order. ToList runs inside the using, so every entry is read
                // before the archive is disposed.
                return zip.Entries.OrderBy(e => e.FullName).Select(e =>
                {
                    using (var stream = e.Open())
                    using (var bytes = new MemoryStream())
                    {
                        stream.CopyTo(bytes);
                        return bytes.ToArray();
                    }
                }).ToList();
            }
        }
    }

    public class DeviceInputVM : ViewModelBase, IEDIDInputVM
    {
        public DeviceInputVM(IEDIDTable table, string name)
        {
            var connector = Disposable(new ConnectorVM());
            // Value 0, range 0 to LastInputSlot, not read-only: an input starts on slot 0 and the
            // user may pick any input slot.
            var selection = Disposable(new IntParameterVM(new IntParameter(0, 0, StandInDevice.LastInputSlot, false)));
            EDIDContent = Disposable(new EDIDContentVM(this, connector,
                new EDIDParameterVM(table, selection, connector, new List<IEDIDTiming>()),
                new StringParameterVM(new StringParameter(name)), new EDIDInputFlagsVM(header: name)));
        }

        public IEDIDContentVM EDIDContent { get; }
    }

    public class DeviceOutputVM : ViewModelBase, IEDIDOutputVM
    {
        public DeviceOutputVM(IEDIDTable table, string name, int slot, bool connected)
        {
            var connector = Disposable(new ConnectorVM());
            // Value, minimum and maximum are all the output's own slot, and the parameter is
            // read-only, so an output always shows that one slot.
            var selection = Disposable(new IntParameterVM(new IntParameter(slot, slot, slot, true)));
            EDIDContent = Disposable(new EDIDContentVM(this, connector,
                new EDIDParameterVM(table, selection, connector, new List<IEDIDTiming>()),
                new StringParameterVM(new StringParameter(name)),
                new EDIDFlagsVM(new BusinessRule<bool>(name + " connected", () => connected))));
        }

        public IEDIDContentVM EDIDContent { get; }
    }
}
