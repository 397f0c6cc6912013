/*
 * Table of EDID nodes keyed by integer slot. It offers lookups both ways between slot and node,
 * and sorted lists for all, factory, custom and output slots. It also gives the default slot
 * numbers and flags, the output slot range bounds and the library scope.
 */
using RENRILIA.EDIDManager.II.Services;
using System;
using System.Collections.Generic;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDTable : IDisposable
    {
        int GetSlotForEDIDTableNodeVM(IEDIDTableNodeVM EDIDTableNode);

        IEDIDTableNodeVM GetEDIDTableNodeVMForSlot(int iSlot);

        /// <summary>
        /// SortedList keeps keys in ascending order, so enumeration runs from the lowest slot
        /// number up.
        /// </summary>
        SortedList<int, IEDIDTableNodeVM> AllEDIDSlots { get; }

        SortedList<int, IEDIDTableNodeVM> FactoryEDIDSlots { get; }

        SortedList<int, IEDIDTableNodeVM> CustomEDIDSlots { get; }

        SortedList<int, IEDIDTableNodeVM> OutputEDIDSlots { get; }

        KeyValuePair<int, IEDIDTableNodeVM> DefaultOutputEDIDSlot { get; }

        bool HasDefaultEDID { get; }

        bool HasDefaultOutputEDID { get; }

        int OutputEDIDEnd { get; }

        int OutputEDIDStart { get; }

        int DefaultEDID { get; }

        int DefaultOutputEDID { get; }

        EDIDLibraryFolders LibraryScope { get; }

    }
}
