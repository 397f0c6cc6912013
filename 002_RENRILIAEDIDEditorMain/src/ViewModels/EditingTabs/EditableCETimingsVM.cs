/*
 * Edits the CEA video timing lists of an EDID: the main short video descriptor list, a 4:2:0-only
 * list, the main entries marked 4:2:0-capable, and the HDMI vendor block's descriptors. The
 * AddVideoDescriptors overloads and AddCompatibleSVDs load data with plain adds, while edits go
 * through the Dirty calls. Edits locate entries by VIC and keep the lists linked: a 4:2:0-only VIC
 * added to the main list becomes capable, a removed capable one returns to the 4:2:0-only list,
 * and mapped VICs are mirrored into the HDMI block. Two properties merge the lists for display,
 * and two Reorder methods realign them with the main list's order.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels.EditingTabs
{
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.ViewModels;
    using System.Collections.Generic;
    using System.Linq;

    public class EditableCETimingsVM : DirtyableObserverVM
    {
        /// <summary>
        /// Catalog that FindSupportedPreset searches by VIC; a VIC missing here yields null, which
        /// CreateNewPreset cannot take.
        /// </summary>
        private readonly IList<CEAShortVideoDescriptorPreset> _supportedCEPresets;
        private DirtyableObserverVM<IShortVideoDescriptor> _shortVideoDescriptors = new DirtyableObserverVM<IShortVideoDescriptor>();
        private DirtyableObserverVM<IShortVideoDescriptor> _shortVideoDescriptors420 = new DirtyableObserverVM<IShortVideoDescriptor>();
        /// <summary>
        /// Holds HDMI VICs, so lookups against the main list go through _HdmiVsdbVicToVic first.
        /// </summary>
        private DirtyableObserverVM<IShortVideoDescriptor> _shortVideoDescriptorsHdmiVsdb = new DirtyableObserverVM<IShortVideoDescriptor>();
        /// <summary>
        /// Main-list positions of the capable entries; only AddCompatibleSVDs and
        /// ReorderCompatibleSVDs write it, so edits leave it as it was at the last load or reorder.
        /// </summary>
        private List<int> _compatSvds = new List<int>();
        /// <summary>
        /// The same entries stored by VIC, which stay valid while the main list is reordered; edits
        /// change this tracker, not _compatSvds.
        /// </summary>
        private DirtyableObserverVM _compatVICSvds = new DirtyableObserverVM();

        /// <summary>
        /// Cache for ShortVideoDescriptors; _isCEDirty starts true so the first read builds it, and
        /// the main-list add, remove and move methods set it again.
        /// </summary>
        private List<CEAShortVideoDescriptorVM> _updatedCEDisplayList = new List<CEAShortVideoDescriptorVM>();
        private bool _isCEDirty = true;

        /// <summary>
        /// HDMI Vendor Specific Data Block (HDMI-VSDB) video formats
        /// VIC (HDMI)  -  VIC (CEA)  -  VIC REFERENCE
        ///        1    -     95     -   4096x2160p24
        ///        2    -     94     -   4096x2160p25
        ///        3    -     93     -   4096x2160p30
        ///        4    -     98     -   4096x2160p50
        /// </summary>
        private Dictionary<int, int> _HdmiVsdbVicToVic = new Dictionary<int, int>() { { 1, 95 }, { 2, 94 }, { 3, 93 }, { 4, 98 } };

        /// <summary>
        /// Inverse map; ContainsKey on it tells whether a CEA VIC is one that is mirrored into the
        /// HDMI block.
        /// </summary>
        private Dictionary<int, int> _ReverseHdmiVsdbVicToVic = new Dictionary<int, int>() { { 95, 1 }, { 94, 2 }, { 93, 3 }, { 98, 4 } };

        /// <summary>
        /// Registers the four child trackers with this observer; _compatSvds is a plain list and is
        /// not registered.
        /// </summary>
        public EditableCETimingsVM(IList<CEAShortVideoDescriptorPreset> supportedCEPresets)
        {
            _supportedCEPresets = supportedCEPresets;
            Add(_shortVideoDescriptors);
            Add(_shortVideoDescriptors420);
            Add(_compatVICSvds);
            Add(_shortVideoDescriptorsHdmiVsdb);
        }

        public IEnumerable<IShortVideoDescriptor> ShortVideoDescriptorsOrig => _shortVideoDescriptors.DirtyableCollection;

        public bool ShortVideoDescriptorsOrigIsDirty => _shortVideoDescriptors.IsDirty;

        public IEnumerable<IShortVideoDescriptor> ShortVideoDescriptors420Orig => _shortVideoDescriptors420.DirtyableCollection;

        public bool ShortVideoDescriptors420OrigIsDirty => _shortVideoDescriptors420.IsDirty;

        public IEnumerable<int> CompatSvdsOrig => _compatSvds;

        public bool CompatSvdsOrigIsDirty => _compatVICSvds.IsDirty;

        public IEnumerable<IShortVideoDescriptor> ShortVideoDescriptorsHdmiHsdb => _shortVideoDescriptorsHdmiVsdb.DirtyableCollection;

        /// <summary>
        /// Each index must be below the main list's count, so that list has to be loaded first or
        /// ElementAt throws; the VICs go in with Add, not DirtyAdd.
        /// </summary>
        public void AddCompatibleSVDs(IList<int> listOfCompatSvds)
        {
            _compatSvds.AddRange(listOfCompatSvds);
            foreach (int i in _compatSvds)
            {
                _compatVICSvds.Add(_shortVideoDescriptors.DirtyableCollection.ElementAt(i).VideoIdentificationCode);
            }
        }

        /// <summary>
        /// Runs only after a change: each capable VIC becomes its current main-list position, the
        /// positions are sorted, and the tracker is refilled in that order. Example: main [16, 4,
        /// 95] and capable [95, 16] give [2, 0], sorted [0, 2], so the tracker becomes [16, 95].
        /// </summary>
        public void ReorderCompatibleSVDs()
        {
            if (CompatSvdsOrigIsDirty || ShortVideoDescriptorsOrigIsDirty)
            {
                _compatSvds.Clear();
                // Every capable VIC must be in the main list; an absent one yields the count, and
                // ElementAt below throws.
                foreach (int vic in _compatVICSvds.DirtyableCollection)
                {
                     _compatSvds.Add(FindSelectedPreset(vic));
                }
                _compatSvds.Sort();
                _compatVICSvds.DirtyRemoveAll();
                foreach (int svd in _compatSvds)
                {
                    _compatVICSvds.DirtyAdd(_shortVideoDescriptors.DirtyableCollection.ElementAt(svd).VideoIdentificationCode);
                }
            }
        }

        /// <summary>
        /// Rebuilds the HDMI list in main-list order from each main entry that has a mapped VIC.
        /// Example: main [16, 93, 95] with first HDMI entry 1 (CEA 95, present) gives HDMI [3, 1].
        /// Expects a non-empty HDMI list whose first VIC is in the map.
        /// </summary>
        public void ReorderHdmiHsdb()
        {
            int vic = _HdmiVsdbVicToVic[_shortVideoDescriptorsHdmiVsdb.DirtyableCollection.ElementAt(0).VideoIdentificationCode];
            // If the first entry's CEA VIC is absent from a non-empty main list, the HDMI list is
            // left as it is; an empty main list makes the rebuild below empty it.
            if (FindSelectedPreset(vic) == _shortVideoDescriptors.DirtyableCollection.Count() && _shortVideoDescriptors.DirtyableCollection.Count() != 0)
            {
                return;
            } 
            else
            {
                _shortVideoDescriptorsHdmiVsdb.DirtyRemoveAll();
                foreach (IShortVideoDescriptor svd in _shortVideoDescriptors.DirtyableCollection)
                {
                    if (_ReverseHdmiVsdbVicToVic.ContainsKey(svd.VideoIdentificationCode))
                    {
                        AddSvdToHdmiHsdbBlock(FindSupportedPreset(svd.VideoIdentificationCode));
                    }
                }
            }          
        }

        /// <summary>
        /// Loading overloads skip a null block and append with AddRange, not DirtyAdd; this one
        /// fills the HDMI list, whose VICs are HDMI VICs.
        /// </summary>
        public void AddVideoDescriptors(ICEAHDMIVendorSpecificDataBlock videoDataBlock)
        {
            if (videoDataBlock != null)
            {
                _shortVideoDescriptorsHdmiVsdb.AddRange(videoDataBlock.HDMIVideoDescriptors);
            }
        }

        public void AddVideoDescriptors(ICEAVideoDataBlock videoDataBlock)
        {
            if (videoDataBlock != null)
            {
                _shortVideoDescriptors.AddRange(videoDataBlock.ShortVideoDescriptors);
            }
        }

        /// <summary>
        /// Lists the main entries first, then a catalog-built descriptor for each HDMI entry whose
        /// mapped CEA VIC is not in the main list, so HDMI-only formats still show. Example: main
        /// [16] and HDMI [1] display as [16, 95].
        /// </summary>
        public IEnumerable<CEAShortVideoDescriptorVM> ShortVideoDescriptors
        {
            get
            {
                if (_isCEDirty)
                {
                    _updatedCEDisplayList = new List<CEAShortVideoDescriptorVM>();
                    foreach (IShortVideoDescriptor svd in _shortVideoDescriptors.DirtyableCollection)
                    {
                        _updatedCEDisplayList.Add(new CEAShortVideoDescriptorVM(svd));
                    }
                    foreach (IShortVideoDescriptor svd in _shortVideoDescriptorsHdmiVsdb.DirtyableCollection)
                    {
                        if (_HdmiVsdbVicToVic.ContainsKey(svd.VideoIdentificationCode) &&                              
                            FindSelectedPreset(_HdmiVsdbVicToVic[svd.VideoIdentificationCode]) == _shortVideoDescriptors.DirtyableCollection.Count())
                        {
                            _updatedCEDisplayList.Add(new CEAShortVideoDescriptorVM(CreateNewPreset(FindSupportedPreset(_HdmiVsdbVicToVic[svd.VideoIdentificationCode]))));
                        }
                    }
                    _isCEDirty = false;
                }
                return _updatedCEDisplayList;
            }
        }

        public void AddVideoDescriptors(ICEAYCbCr420VideoDataBlock videoDataBlock)
        {
            if (videoDataBlock != null)
            {
                _shortVideoDescriptors420.AddRange(videoDataBlock.ShortVideoDescriptors);
            }
        }

        /// <summary>
        /// Rebuilt on every read: the capable main entries in tracker order, then the 4:2:0-only
        /// entries; like ReorderCompatibleSVDs, it needs each capable VIC to be in the main list.
        /// </summary>
        public IEnumerable<CEAShortVideoDescriptorVM> ShortVideoDescriptors420
        {
            get
            {
                List<CEAShortVideoDescriptorVM> updatedCE420List = new List<CEAShortVideoDescriptorVM>();
                foreach (int vic in _compatVICSvds.DirtyableCollection)
                {
                    int i = FindSelectedPreset(vic);
                    updatedCE420List.Add(new CEAShortVideoDescriptorVM(_shortVideoDescriptors.DirtyableCollection.ElementAt(i)));
                }
                foreach (IShortVideoDescriptor svd in _shortVideoDescriptors420.DirtyableCollection)
                {
                    updatedCE420List.Add(new CEAShortVideoDescriptorVM(svd));
                }

                return updatedCE420List;
            }
        }

        /// <summary>
        /// A VIC in the main list is only marked capable, once; one already in the 4:2:0-only list
        /// is left alone; any other becomes a new 4:2:0-only descriptor. Example: with main [16,
        /// 97], preset 97 becomes capable and preset 96 joins the 4:2:0-only list.
        /// </summary>
        public void AddPresetToList420(CEAShortVideoDescriptorPreset preset)
        {
            if (preset == null)
            { 
                return; 
            }

            if (FindSelectedPreset(preset.VideoIdentificationCode) != _shortVideoDescriptors.DirtyableCollection.Count() && _shortVideoDescriptors.DirtyableCollection.Count() != 0)
            {
                if (!_compatVICSvds.DirtyableCollection.Contains(preset.VideoIdentificationCode))
                {
                    _compatVICSvds.DirtyAdd(preset.VideoIdentificationCode);
                }
            }
            else if (FindSelectedPreset420(preset.VideoIdentificationCode) != _shortVideoDescriptors420.DirtyableCollection.Count() && _shortVideoDescriptors420.DirtyableCollection.Count() != 0)
            {
                return;
            }
            else
            {
                _shortVideoDescriptors420.DirtyAdd(CreateNewPreset(preset));
            }
        }
        /// <summary>
        /// A capable VIC is only unmarked and stays in the main list; any other is removed from the
        /// 4:2:0-only list by its position.
        /// </summary>
        public void RemovePresetFromList420(CEAShortVideoDescriptorVM selectedPresetInSVDList)
        {
            if (selectedPresetInSVDList == null)
            { 
                return; 
            }

            if (_compatVICSvds.DirtyableCollection.Contains(selectedPresetInSVDList.VIC))
            {
                _compatVICSvds.DirtyRemove(selectedPresetInSVDList.VIC);
            }
            else
            {
                _shortVideoDescriptors420.DirtyRemoveIdx(FindSelectedPreset420(selectedPresetInSVDList.VIC));
            }
        }

        private int FindSelectedPreset420(int vic)
        {
            int idx = 0;            
            foreach (IShortVideoDescriptor svd in _shortVideoDescriptors420.DirtyableCollection)
            {
                if (svd.VideoIdentificationCode == vic)
                {
                    return idx;
                }
                idx++;
            }
            return idx;
        }

        /// <summary>
        /// Copies the six preset fields into a new descriptor, so later changes such as the HDMI
        /// VIC swap leave the catalog preset as it was.
        /// </summary>
        private static CEAShortVideoDescriptor CreateNewPreset(CEAShortVideoDescriptorPreset preset)
        {
            CEAShortVideoDescriptor newPreset = new CEAShortVideoDescriptor
            {
                Native = preset.Native,
                VideoIdentificationCode = preset.VideoIdentificationCode,
                VideoDescription = preset.VideoDescription,
                Resolution = preset.Resolution,
                MinVerticalFrequency = preset.MinVerticalFrequency,
                AspectRatio = preset.AspectRatio
            };
            return newPreset;
        }

        /// <summary>
        /// Converts a CEA preset into an HDMI entry with its HDMI VIC and no aspect ratio, adding
        /// it only if that HDMI VIC is not listed yet; callers check the reverse map first.
        /// Example: preset 94 becomes HDMI 2.
        /// </summary>
        private void AddSvdToHdmiHsdbBlock(CEAShortVideoDescriptorPreset preset)
        {        
            CEAShortVideoDescriptor newPreset = CreateNewPreset(preset);
            
            newPreset.VideoIdentificationCode = _ReverseHdmiVsdbVicToVic[newPreset.VideoIdentificationCode];
            newPreset.AspectRatio = null;

            int i = FindSelectedPresetInHdmiVsdb(newPreset.VideoIdentificationCode);
            if (_shortVideoDescriptorsHdmiVsdb.DirtyableCollection.Count() == 0 || (i == _shortVideoDescriptorsHdmiVsdb.DirtyableCollection.Count() && _shortVideoDescriptorsHdmiVsdb.DirtyableCollection.Count() != 0))
            {
                _shortVideoDescriptorsHdmiVsdb.DirtyAdd(newPreset);
            }
        }

        /// <summary>
        /// Appends a new descriptor unless the VIC is already in the main list. A 4:2:0-only VIC
        /// moves: it leaves that list and is marked capable. Mapped VICs are mirrored into the HDMI
        /// block. Example: with 4:2:0-only [96], adding 96 empties that list, marks 96 capable and
        /// appends 96 to the main list.
        /// </summary>
        public void AddPresetToList(CEAShortVideoDescriptorPreset preset)
        {
            if (preset == null)
            {
                return;
            }

            if (FindSelectedPreset(preset.VideoIdentificationCode) != _shortVideoDescriptors.DirtyableCollection.Count() && _shortVideoDescriptors.DirtyableCollection.Count() != 0)
            {
                return;
            }
            
            int i = FindSelectedPreset420(preset.VideoIdentificationCode);
            if (i != _shortVideoDescriptors420.DirtyableCollection.Count() && _shortVideoDescriptors420.DirtyableCollection.Count() != 0)
            {
                _shortVideoDescriptors420.DirtyRemoveIdx(i);
                _compatVICSvds.DirtyAdd(preset.VideoIdentificationCode);                  
            }
            _shortVideoDescriptors.DirtyAdd(CreateNewPreset(preset));

            if (_ReverseHdmiVsdbVicToVic.ContainsKey(preset.VideoIdentificationCode))
            {
                AddSvdToHdmiHsdbBlock(preset);
            }

            _isCEDirty = true;

        }
        /// <summary>
        /// Undoes AddPresetToList: removes the VIC from the main list and its mirrored HDMI entry,
        /// and a capable VIC goes back to the 4:2:0-only list if the catalog has it.
        /// </summary>
        public void RemovePresetFromList(CEAShortVideoDescriptorVM selectedPresetInSVDList)
        {
            if (selectedPresetInSVDList == null)
            { 
                return; 
            }

            int i = FindSelectedPreset(selectedPresetInSVDList.VIC);

            if (i != _shortVideoDescriptors.DirtyableCollection.Count() && _shortVideoDescriptors.DirtyableCollection.Count() != 0)
            {
                _shortVideoDescriptors.DirtyRemoveIdx(i);
            }

            if (_ReverseHdmiVsdbVicToVic.ContainsKey(selectedPresetInSVDList.VIC))
            {
                i = FindSelectedPresetInHdmiVsdb(_ReverseHdmiVsdbVicToVic[selectedPresetInSVDList.VIC]);
                if (i != _shortVideoDescriptorsHdmiVsdb.DirtyableCollection.Count() && _shortVideoDescriptorsHdmiVsdb.DirtyableCollection.Count() != 0)
                {
                    _shortVideoDescriptorsHdmiVsdb.DirtyRemoveIdx(i);
                }
            }

            if (_compatVICSvds.DirtyableCollection.Contains(selectedPresetInSVDList.VIC))
            {
                _compatVICSvds.DirtyRemove(selectedPresetInSVDList.VIC);
                CEAShortVideoDescriptorPreset preset = FindSupportedPreset(selectedPresetInSVDList.VIC);
                if (preset != null)
                {
                    _shortVideoDescriptors420.DirtyAdd(CreateNewPreset(preset));
                }
            }

            _isCEDirty = true;
        }

        /// <summary>
        /// Before a move, gives HDMI-only formats real main-list positions: if the mapped VIC is in
        /// the HDMI list but not in a non-empty main list, every HDMI entry missing there is
        /// appended. Example: with main [16] and HDMI [1, 3], moving 95 first makes the main list
        /// [16, 95, 93].
        /// </summary>
        private void CheckVicAndAddSvdsInVideoDataBlockFromHdmiVsdb(int vic)
        {
            if (_ReverseHdmiVsdbVicToVic.ContainsKey(vic))
            {
                if (FindSelectedPresetInHdmiVsdb(_ReverseHdmiVsdbVicToVic[vic]) != _shortVideoDescriptorsHdmiVsdb.DirtyableCollection.Count() &&
                     _shortVideoDescriptorsHdmiVsdb.DirtyableCollection.Count() != 0 &&
                     FindSelectedPreset(vic) == _shortVideoDescriptors.DirtyableCollection.Count() &&
                     _shortVideoDescriptors.DirtyableCollection.Count() != 0)
                {
                    foreach (IShortVideoDescriptor svd in _shortVideoDescriptorsHdmiVsdb.DirtyableCollection)
                    {
                        if (FindSelectedPreset(_HdmiVsdbVicToVic[svd.VideoIdentificationCode]) == _shortVideoDescriptors.DirtyableCollection.Count())
                        {
                            _shortVideoDescriptors.DirtyAdd(CreateNewPreset(FindSupportedPreset(_HdmiVsdbVicToVic[svd.VideoIdentificationCode])));
                        }
                    }
                }
            }
        }

        public void MovePresetUp(CEAShortVideoDescriptorVM selectedPresetInSVDList)
        {
            if (selectedPresetInSVDList == null)
            {
                return;
            }

            CheckVicAndAddSvdsInVideoDataBlockFromHdmiVsdb(selectedPresetInSVDList.VIC);

            int i = FindSelectedPreset(selectedPresetInSVDList.VIC);
            if (i != _shortVideoDescriptors.DirtyableCollection.Count() && _shortVideoDescriptors.DirtyableCollection.Count() != 0)
            {
                _shortVideoDescriptors.DirtyMoveUpIdx(i);
            }

            _isCEDirty = true;
        }

        public void MovePresetDown(CEAShortVideoDescriptorVM selectedPresetInSVDList)
        {
            if (selectedPresetInSVDList == null)
            {
                return;
            }

            CheckVicAndAddSvdsInVideoDataBlockFromHdmiVsdb(selectedPresetInSVDList.VIC);

            int i = FindSelectedPreset(selectedPresetInSVDList.VIC);
            if (i != _shortVideoDescriptors.DirtyableCollection.Count() && _shortVideoDescriptors.DirtyableCollection.Count() != 0)
            {
                _shortVideoDescriptors.DirtyMoveDownIdx(i);
            }

            _isCEDirty = true;
        }

        /// <summary>
        /// Returns the VIC's first main-list position or, when it is absent, the count, which
        /// callers test against Count(). Example: main [16, 4, 95] gives 1 for VIC 4 and 3 for VIC
        /// 97. FindSelectedPreset420 follows the same rule for its list.
        /// </summary>
        private int FindSelectedPreset(int vic)
        {
            int idx = 0;
            foreach (IShortVideoDescriptor svd in _shortVideoDescriptors.DirtyableCollection)
            {
                if (svd.VideoIdentificationCode == vic)
                {
                    return idx;
                }
                idx++;
            }

            return idx;
        }

        /// <summary>
        /// Takes an HDMI VIC, since the HDMI list stores those.
        /// </summary>
        public int FindSelectedPresetInHdmiVsdb(int vic)
        {
            int idx = 0;
            foreach (IShortVideoDescriptor svd in _shortVideoDescriptorsHdmiVsdb.DirtyableCollection)
            {
                if (svd.VideoIdentificationCode == vic)
                {
                    return idx;
                }
                idx++;
            }
            return idx;
        }
        
        /// <summary>
        /// Returns the first catalog preset with the VIC, or null.
        /// </summary>
        private CEAShortVideoDescriptorPreset FindSupportedPreset(int vic)
        {
            foreach (CEAShortVideoDescriptorPreset preset in _supportedCEPresets)
            {
                if (vic == preset.VideoIdentificationCode)
                {
                    return preset;
                }
            }
            return null;
        }
    }
}
