namespace RENRILIA.EDIDManager.II.VMs
{
    using RENRILIA.EDIDManager.II.Contracts;
    using RENRILIA.EDIDManager.II.Services;
    using RENRILIA.Infrastructure.ViewModels;
    using LibraryEDIDLib = RENRILIA.EDIDManager.II.Services.EDIDLibraryFolders;
    using Lanterex.CDA.Subsystem;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;

    /// <summary>
    /// Class EDIDTableVM. 
    /// 
    /// Each instance of this class represents information about an EDID table
    /// from the device which contains the EDID data for all the slots for
    /// both input and output and other important information pertaining to
    /// the EDID tables populated on the device and the slots on the device
    /// where the tables are populated.
    /// 
    /// This is an ViewModel wrapper over the associated EDIDTable model class.
    /// </summary>
    public class EDIDTableVM :
        ViewModelBase,
        IEDIDTable
    {
        #region Private Fields

        /// <summary>
        /// Backing field for the EDIDSubsystem property.
        /// </summary>
        private IEDIDSubsystem _mEDIDSubsystem;

        /// <summary>
        /// Backing field for the HasDefaultEDID property.
        /// </summary>
        private bool _mHasDefaultEDID = false;

        /// <summary>
        /// Backing field for the HasDefaultOutputEDID property.
        /// </summary>
        private bool _mHasDefaultOutputEDID = false;

        /// <summary>
        /// Backing field for the LibraryScope property.
        /// </summary>
        private readonly LibraryEDIDLib _mLibraryScope = LibraryEDIDLib.All;

        /// <summary>
        /// Backing field for the OutputEDIDStart property.
        /// </summary>
        private int _mOutputEDIDStart = -1;

        /// <summary>
        /// Backing field for the OutputEDIDEnd property.
        /// </summary>
        private int _mOutputEDIDEnd = -1;

        /// <summary>
        /// Backing field for the DefaultEDID property.
        /// </summary>
        private int _mDefaultEDID = -1;

        /// <summary>
        /// Backing field for the DefautOutputEDID property.
        /// </summary>
        private int _mDefaultOutputEDID = -1;

        #endregion Private Fields

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDTableVM" /> class.
        /// </summary>
        /// <param name="edidSubsystem">Object which provides table information.</param>
        public EDIDTableVM(LibraryEDIDLib libraryScope, IEDIDSubsystem edidSubsystem)
        {
            _mLibraryScope = libraryScope;

            _mEDIDSubsystem = edidSubsystem
                ?? throw new ArgumentNullException("edidSubsystem parameter cannot be null.");

            InitializeProperties();

            InitializeAllEDIDSlots();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EDIDTableVM" /> class using 
        /// fake table data.
        /// </summary>
        public EDIDTableVM(
            LibraryEDIDLib libraryScope,
            SortedList<int, IEDIDTableNodeVM> allSlots,
            int defaultEDID = -1,
            int defaultOutputEDID = -1,
            int outputEDIDStart = -1,
            int outputEDIDEnd = -1)
        {
            _mLibraryScope = libraryScope;
            AllEDIDSlots = allSlots
                ?? new SortedList<int, IEDIDTableNodeVM>();

            _mHasDefaultEDID = (defaultEDID != -1);
            _mHasDefaultOutputEDID = (defaultOutputEDID != -1);
            _mOutputEDIDStart = outputEDIDStart;
            _mOutputEDIDEnd = outputEDIDEnd;
            _mDefaultEDID = defaultEDID;
            _mDefaultOutputEDID = defaultOutputEDID;

            InitFakeTableContents();
        }

        private void InitFakeTableContents()
        {
            CustomEDIDSlots = new SortedList<int, IEDIDTableNodeVM>();
            FactoryEDIDSlots = new SortedList<int, IEDIDTableNodeVM>();
            OutputEDIDSlots = new SortedList<int, IEDIDTableNodeVM>();
            DefaultOutputEDIDSlot = new KeyValuePair<int, IEDIDTableNodeVM>();

            int iOutputEDIDSlotNumber = OutputEDIDStart;
            int[] iOutputEDIDSlotArray = new int[Math.Abs(OutputEDIDEnd - OutputEDIDStart) + 1];
            for (int i = 0; i < iOutputEDIDSlotArray.Length; i++)
            {
                iOutputEDIDSlotArray[i] = iOutputEDIDSlotNumber;
                iOutputEDIDSlotNumber++;
            }

            foreach (var edidSlot in AllEDIDSlots)
            {
                var edidNode = edidSlot.Value;
                int slotNumber = edidSlot.Key;

                bool bIsIn = true;
                bool bIsOut = false;

                if (slotNumber == DefaultOutputEDID)
                {
                    DefaultOutputEDIDSlot = new KeyValuePair<int, IEDIDTableNodeVM>(edidSlot.Key, edidSlot.Value);
                    bIsIn = false;
                }

                if (bIsIn)
                {
                    for (int i = 0; i < iOutputEDIDSlotArray.Length; i++)
                    {
                        if (slotNumber == iOutputEDIDSlotArray[i])
                        {
                            bIsIn = false;
                            bIsOut = true;
                            break;
                        }
                    }
                }

                if (bIsIn)
                {
                    if (edidNode.EDIDData.ReadOnly)
                    {
                        FactoryEDIDSlots.Add(slotNumber, edidNode);
                    }
                    else
                    {
                        CustomEDIDSlots.Add(slotNumber, edidNode);
                    }
                }

                if (bIsOut && slotNumber != DefaultOutputEDID)
                {
                    OutputEDIDSlots.Add(slotNumber, edidNode);
                }
            }
        }

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        private void InitializeProperties()
        {
            _mHasDefaultEDID = _mEDIDSubsystem.HasDefaultEDID;
            _mHasDefaultOutputEDID = _mEDIDSubsystem.HasDefaultOutputEDID;
            _mOutputEDIDStart = _mEDIDSubsystem.OutputEDIDStart;
            _mOutputEDIDEnd = _mEDIDSubsystem.OutputEDIDEnd;
            _mDefaultEDID = _mEDIDSubsystem.DefaultEDID;
            _mDefaultOutputEDID = _mEDIDSubsystem.DefaultOutputEDID;
        }

        /// <summary>
        /// This method will create all the VMs for all the EDID slots, column by column.
        /// </summary>
        private void InitializeAllEDIDSlots()
        {
            AllEDIDSlots = new SortedList<int, IEDIDTableNodeVM>();
            FactoryEDIDSlots = new SortedList<int, IEDIDTableNodeVM>();
            CustomEDIDSlots = new SortedList<int, IEDIDTableNodeVM>();
            OutputEDIDSlots = new SortedList<int, IEDIDTableNodeVM>();
            DefaultOutputEDIDSlot = new KeyValuePair<int, IEDIDTableNodeVM>();

            foreach (var edidSlot in _mEDIDSubsystem.AllEDIDSlots)
            {
                var edidNodeVM = new EDIDTableNodeVM(_mLibraryScope, edidSlot.Value);

                if (_mEDIDSubsystem.FactoryEDIDSlots.ContainsKey(edidSlot.Key))
                {
                    FactoryEDIDSlots.Add(edidSlot.Key, edidNodeVM);
                }
                else if (_mEDIDSubsystem.CustomEDIDSlots.ContainsKey(edidSlot.Key))
                {
                    CustomEDIDSlots.Add(edidSlot.Key, edidNodeVM);
                }
                else if (_mEDIDSubsystem.OutputEDIDSlots.ContainsKey(edidSlot.Key))
                {
                    OutputEDIDSlots.Add(edidSlot.Key, edidNodeVM);
                }
                else if (_mEDIDSubsystem.DefaultOutputEDID.Equals(edidSlot.Key))
                {
                    DefaultOutputEDIDSlot = new KeyValuePair<int, IEDIDTableNodeVM>(edidSlot.Key, edidNodeVM);
                }
                else
                {
                    throw new NotSupportedException(
                        "The edid slot number " + edidSlot.Key.ToString()
                        + " and resolution enum " + edidNodeVM.ResolutionEnum?.ToString()
                        + " cannot be identified, hence not supported.");
                }

                AllEDIDSlots.Add(edidSlot.Key, edidNodeVM);
            }
        }

        /// <summary>
        /// Disposes the EDID slot VMs and clears the slot collections.
        /// </summary>
        private void CleanUpInitializeAllEDIDSlots()
        {
            foreach (var EDIDSlot in this.AllEDIDSlots)
            {
                EDIDSlot.Value.Dispose();
            }

            this.AllEDIDSlots.Clear();
            this.FactoryEDIDSlots.Clear();
            this.CustomEDIDSlots.Clear();
            this.OutputEDIDSlots.Clear();
        }

        #endregion Construction

        #region Public Methods

        /// <summary>
        /// Given an EDIDTableNodeVM pointer, this method will return the EDID tables node number if it exists.
        /// </summary>
        /// <param name="EDIDTableNode"></param>
        /// <returns></returns>
        public int GetSlotForEDIDTableNodeVM(IEDIDTableNodeVM EDIDTableNode)
        {
            int edidTableNumber = -1;
            // A node of this table is in its own slot (nodes with the same formats and timing are Equal).
            foreach (var kvp in this.AllEDIDSlots)
            {
                if (ReferenceEquals(kvp.Value, EDIDTableNode))
                {
                    return kvp.Key;
                }
            }

            foreach (var kvp in this.AllEDIDSlots)
            {
                if (kvp.Value.Equals(EDIDTableNode))
                {
                    edidTableNumber = kvp.Key;
                    break;
                }
            }

            return edidTableNumber;
        }

        /// <summary>
        /// Get the EDIDTableNodeVM for the given slot from the existing holding EDID slots collection.
        /// </summary>
        /// <param name="iSlot"></param>
        /// <returns></returns>
        public IEDIDTableNodeVM GetEDIDTableNodeVMForSlot(int iSlot)
        {
            if (!this.AllEDIDSlots.Keys.Contains(iSlot))
            {
                return null;
            }

            return this.AllEDIDSlots[iSlot];
        }

        /// <summary>
        /// Create and return a new IEDIDTableNodeVM for the given slot.
        /// </summary>
        /// <param name="iSlot"></param>
        /// <returns></returns>
        public IEDIDTableNodeVM GetNewEDIDTableNodeVMForSlot(int iSlot)
        {
            if (!this.AllEDIDSlots.Keys.Contains(iSlot))
            {
                return null;
            }

            return new EDIDTableNodeVM(this._mLibraryScope, _mEDIDSubsystem.GetEDIDTableNodeForEDIDSlot(iSlot));
        }
        
        /// <summary>
        /// Searches all slots for an edid with matching Resolution enum and a matching RefreshRate enum.
        /// </summary>
        /// <param name="resolutionEnum"></param>
        /// <param name="refreshRateEnum"></param>
        public KeyValuePair<int, IEDIDTableNodeVM> GetSlotForResolutionEnumAndRefreshRateEnum(Enum resolutionEnum, Enum refreshRateEnum)
        {
            if (resolutionEnum == null || refreshRateEnum == null)
            {
                return new KeyValuePair<int, IEDIDTableNodeVM>(-1, null);
            }
            else
            {
                return this.AllEDIDSlots.Where(kvp => (object.Equals(kvp.Value.ResolutionEnum, resolutionEnum) && object.Equals(kvp.Value.RefreshRateEnum, refreshRateEnum))).DefaultIfEmpty(new KeyValuePair<int, IEDIDTableNodeVM>(-1, null)).First();
            }
        }
        
        #endregion Public Methods

        #region IEDIDTable Properties

        /// <summary>
        /// Gets AllEDIDSlots.  This SortedList contains:
        ///     key = EDIDSlot number    
        ///     value = EDIDTableNodeVM
        /// </summary>
        /// <value>All EDID slots.</value>
        public SortedList<int, IEDIDTableNodeVM> AllEDIDSlots { get; private set; }

        /// <summary>
        /// Gets FactoryEDIDSlots.  This SortedList contains:
        ///     key = EDIDSlot number    
        ///     value = EDIDTableNodeVM
        /// </summary>
        /// <value>All factory EDID slots.</value>
        public SortedList<int, IEDIDTableNodeVM> FactoryEDIDSlots { get; private set; }
        
        /// <summary>
        /// Gets CustomEDIDSlots.  This SortedList contains:
        ///     key = EDIDSlot number    
        ///     value = EDIDTableNodeVM
        /// </summary>
        public SortedList<int, IEDIDTableNodeVM> CustomEDIDSlots { get; private set; }
        
        /// <summary>
        /// Gets OutputEDIDSlots.  This SortedList contains:
        ///     key = EDIDSlot number    
        ///     value = EDIDTableNodeVM
        /// </summary>
        public SortedList<int, IEDIDTableNodeVM> OutputEDIDSlots { get; private set; }

        /// <summary>
        /// Gets DefaultOutputEDIDSlot.  This pair contains:
        ///     key = EDIDSlot number    
        ///     value = EDIDTableNodeVM
        /// </summary>
        public KeyValuePair<int, IEDIDTableNodeVM> DefaultOutputEDIDSlot { get; private set; }

        #endregion IEDIDTable Properties

        #region IEDIDSubsystem Properties

        /// <summary>
        /// Gets a value indicating whether this instance has default EDID.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has default EDID; otherwise, <c>false</c>.
        /// </value>
        public bool HasDefaultEDID
        {
            get { return _mHasDefaultEDID; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has default output EDID.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has default output EDID; otherwise, <c>false</c>.
        /// </value>
        public bool HasDefaultOutputEDID
        {
            get { return _mHasDefaultOutputEDID; }
        }

        /// <summary>
        /// Gets the Output Edid End.
        /// </summary>
        /// <value>The Output Edid End.</value>
        public int OutputEDIDEnd
        {
            get { return _mOutputEDIDEnd; }
        }

        /// <summary>
        /// Gets the Output Edid Start.
        /// </summary>
        /// <value>The Output Edid Start.</value>
        public int OutputEDIDStart
        {
            get { return _mOutputEDIDStart; }
        }

        /// <summary>
        /// Gets the Default Edid.
        /// </summary>
        /// <value>The Default Edid.</value>
        public int DefaultEDID
        {
            get { return _mDefaultEDID; }
        }

        /// <summary>
        /// Gets the Default Output Edid.
        /// </summary>
        /// <value>The Default Output Edid.</value>
        public int DefaultOutputEDID
        {
            get { return _mDefaultOutputEDID; }
        }

        /// <summary>
        /// Gets the library scope.
        /// </summary>
        /// <value>The library scope.</value>
        public LibraryEDIDLib LibraryScope
        {
            get { return _mLibraryScope; }
        }

        #endregion IEDIDSubsystem Properties

        #region Overrides

        /// <summary>
        /// Releases resources and unsubscribes event handlers.  This will be called in a background thread.
        /// </summary>
        protected override void CleanUp()
        {
            base.CleanUp();

            CleanUpInitializeAllEDIDSlots();

            _mEDIDSubsystem = null;
        }

        #endregion Overrides
    }
}
