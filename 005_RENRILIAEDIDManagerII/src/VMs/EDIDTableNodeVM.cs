using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.VMs.Event_Args;
using Lanterex.CDA.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Operations;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.VMs.EDID_File;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.Contracts.Validation;
using RENRILIA.EDIDManager.II.Operations;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Services;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

namespace RENRILIA.EDIDManager.II.VMs
{
    /// <summary>
    /// This class contains all business logic for the EDID Table Node object. 
    /// It will parse its resolution, rates and timings from the EDID Data member.
    /// </summary>
    public class EDIDTableNodeVM : ViewModelBase, IEDIDTableNodeVM
    {
        #region Members

        protected IEDIDScreener _EdidScreener = null;
        protected bool _IsSupported = true;
        protected bool _IsSaveEdidOperationInProgress = false;

        private readonly EDIDLibraryFolders _mLibraryScope;         // The scope of the EDID Library where all EDIDs come from.
        protected EDIDTableNode.AudioFormats _mModelAudioFormatEnum;// Audio Format of this EDID to save into EDID Table Node.
        protected EDIDTableNode.VideoFormats _mModelVideoFormatEnum;// Video Format of this EDID to save into EDID Table Node.
        protected EDIDAudioFormat _mAudioFormatEnum;                // Audio Format of this EDID so user can read the supporte audio formats.
        protected EDIDVideoFormat _mVideoFormatEnum;                // Video Format of this EDID so user can read the supporte video formats.
        private bool _mIsReadFromFileOnly;
        private EDIDTableNode _mEDIDTableNode;                      // EDID Table Node to read and/or store EDID values to.
        protected BinaryParameterVM _mEDIDData;                     // EDID Data serialized in Base64 format
        protected bool _mIsLanterex = true;                           // Whether the EDID reports the device maker as its manufacturer
        private bool _mIsSelected;                                  // Check if this node is selected or not  
        protected int _mHorizontalResolution;                       // Extracted from the CDA Resolution
        protected int _mVerticalResolution;                         // Extracted from the CDA Resolution
        protected string _mResolutionString;                        // Extracted from the CDA Resolution
        protected IList<double> _mRefreshRates = new List<double>();      // Extracted from the CDA Rates
        protected string _mTimingString = " - ";                    // Displayed on EDID Grid
        protected string _mRefreshRateString = " - ";               // Displayed on EDID Grid
        protected string _mVideoFormatString = " - ";                // Displayed on EDID Grid
        protected string _mAudioFormatString = " - ";                // Displayed on EDID Grid
        protected int _mAudioFormatRank;
        protected int _mVideoFormatRank;
        protected string _mManufacturer = "Lanterex";
        protected IEDIDFileVM _mEDIDFile;
        protected string _mFilePath = string.Empty;
        private IMenuItem _mMenu;
        protected bool _mIsYUV420Supported;
        protected bool _mIsInterlaced;
        protected bool _mIsHDTV;
        protected bool _mIsAudioAvailable;
        protected bool _mIsExtended;
        private Enum _mRefreshRateEnum;
        private Enum _mResolutionEnum;
        private bool _mIsEDIDInLibrary = false;
        private ISaveEDIDOperation _saveEDIDOperation;

        public event EventHandler<SaveOperationEventArgs> OnSaveOperationProgress;

        #endregion

        #region Constructor
        
        /// <summary>
        /// Constructor for the EDIDTableNodeVM.
        /// It will load and parse EDID values from eDIDTableNode and save it into the EDID Data
        /// </summary>
        /// <param name="libraryScope">EDID Library Folders... Install, Download</param>
        /// <param name="edidTableNode">The EDID Table node to observe for resolution changes.</param>
        /// <param name="resolutionDisplayName">The resolution string associated with a specific resolution (use only for custom resolutions).</param>
        /// <param name="binaryParameter">Optional binary parameter used to store EDID Data (most commonly null).</param>
        public EDIDTableNodeVM(EDIDLibraryFolders libraryScope, EDIDTableNode edidTableNode, string resolutionDisplayName = "", BinaryParameter binaryParameter = null)
        {
            if (!ServiceContainer.Instance.IsServiceAvailable<IEDIDLibraryService>())
            {
                throw new MissingMemberException(
                    "The IEDIDLibraryService is missing. Please add this service to the project.");
            }
            
            _mLibraryScope = libraryScope;

            _mEDIDTableNode = edidTableNode ?? throw new ArgumentNullException(
                "EDIDTableNode constuctor parameter cannot be null for edid table node view model.");

            _mResolutionString = string.IsNullOrEmpty(resolutionDisplayName)
                ? string.Empty
                : resolutionDisplayName;

            var data = binaryParameter ?? _mEDIDTableNode.EDIDData;
            data.Cached = true;

            _mEDIDData = Disposable(new BinaryParameterVM(data, this)
            {
                ID = _mEDIDTableNode.Resolution.ToString()
            });
            
            InitializeParameters();
            SubscribeEvents();
        }

        private void InitializeParameters()
        {
            _mIsReadFromFileOnly = (_mEDIDTableNode.Horizontal <= 0 && _mEDIDTableNode.Vertical <= 0);
            _mIsEDIDInLibrary = !_mIsReadFromFileOnly;

            _mRefreshRateEnum = _mEDIDTableNode.Rate;
            _mResolutionEnum = _mEDIDTableNode.Resolution;
            _mHorizontalResolution = _mEDIDTableNode.Horizontal;
            _mVerticalResolution = _mEDIDTableNode.Vertical;
            _mRefreshRates = _mEDIDTableNode.RefreshRates;
            _mModelVideoFormatEnum = _mEDIDTableNode.VideoFormat;
            _mModelAudioFormatEnum = _mEDIDTableNode.AudioFormat;
            _mIsHDTV = _mEDIDTableNode.IsHDTV;
            _mIsInterlaced = _mEDIDTableNode.IsInterlaced;
            VideoFormatEnum = (EDIDVideoFormat)_mModelVideoFormatEnum;
            AudioFormatEnum = (EDIDAudioFormat)_mModelAudioFormatEnum;
            _mManufacturer = "Lanterex";
            _mFilePath = string.Empty;
            _mIsSelected = false;
            _mIsLanterex = true;

            _mRefreshRateString = EdidManagerGlobal.Formatters.RefreshRate(RefreshRates.ToArray());
            _mResolutionString = string.IsNullOrEmpty(_mResolutionString)
                ? EdidManagerGlobal.Converters.ConvertResolutionToDisplayString(this)
                : _mResolutionString;
            _mTimingString = EdidManagerGlobal.Formatters.Timing(Resolution, RefreshRateToString);

            if (_mIsReadFromFileOnly)
            {
                ReadPropertiesFromEDIDData();
            }
        }

        #endregion

        #region Public Functions
        
        /// <summary>
        /// Forces the Binary parameter to have its value exported to its associated file.
        /// </summary>
        /// <remarks>
        /// This is used by the library folder system watcher when a file within a folder gets updated.
        /// </remarks>
        public void ForceExport()
        {
            try
            {
                _mEDIDTableNode.EDIDData.RaiseParameterRefreshRequest();
            }
            catch (Exception)
            {
                // Parameter errors raised by the refresh request are ignored.
            }
        }

        #endregion

        #region Private Functions

        private void SubscribeEvents()
        {
            _mEDIDData.OnModelValueChanged += mEDIDData_OnModelValueChanged;
        }

        private void UnSubscribeEvents()
        {
            if (_mEDIDData != null)
            {
                _mEDIDData.OnModelValueChanged -= mEDIDData_OnModelValueChanged;
            }
        }

        private void mEDIDData_OnModelValueChanged(object sender, ModelValueChangedArgs<byte[]> e)
        {
            if (e.NewValue != null)
            {
                EDIDData.Cached = true;
            }

            if (IsReadFromFileOnly)
            {
                ReadPropertiesFromEDIDData();
            }
        }

        protected virtual void ReadPropertiesFromEDIDData()
        {
            _mEDIDFile = EDIDVMFactory.CreateEDIDVM(EDIDData.Value);

            if (_mEDIDFile != null)
            {
                _mHorizontalResolution = _mEDIDFile.HorizontalResolution;
                _mVerticalResolution = _mEDIDFile.VerticalResolution;
                _mRefreshRates = _mEDIDFile.RefreshRates;
                _mModelVideoFormatEnum = (EDIDTableNode.VideoFormats)_mEDIDFile.VideoFormatRank;
                _mModelAudioFormatEnum = (EDIDTableNode.AudioFormats)_mEDIDFile.AudioFormatRank;
                VideoFormatEnum = (EDIDVideoFormat)_mEDIDFile.VideoFormatRank;
                AudioFormatEnum = (EDIDAudioFormat)_mEDIDFile.AudioFormatRank;
                _mIsYUV420Supported = _mEDIDFile.IsYUV420Supported;
                _mIsHDTV = _mEDIDFile.IsHDTVResolution;
                _mIsInterlaced = _mEDIDFile.IsInterlaced;
                _mRefreshRateString = _mEDIDFile.RefreshRateToString;
                _mManufacturer = _mEDIDFile.ManufactureName;
                _mFilePath = _mEDIDFile.FilePath;
                _mIsLanterex = _mEDIDFile.IsLanterex;
                _mResolutionString = _mEDIDFile.Resolution;
                _mTimingString = _mEDIDFile.TimingsToString;

                if (this.EdidScreener != null)
                {
                    IsSupported = this.EdidScreener.Allow(this);
                }

                RaiseAllPropertyChanged();
                UpdateIsEDIDInLibraryAsync();
            }
        }

        public async void UpdateIsEDIDInLibraryAsync()
        {
            await Task.Run(async () =>
            {
                if (IsReadFromFileOnly && ServiceContainer.Instance.IsServiceAvailable<IEDIDLibraryService>())
                {
                    var library = GetService<IEDIDLibraryService>();
                    if (library != null && !(EDIDFile is EmptyEDIDFileVM))
                    {
                        try
                        {
                            IsEDIDInLibrary = await library.LibraryContainsAsync(EDIDFile, LibraryScope);
                        }
                        catch
                        {
                        }
                    }
                }
            });
        }

        protected void RaiseAllPropertyChanged()
        {
            RaisePropertyChanged(() => HorizontalResolution);
            RaisePropertyChanged(() => VerticalResolution);
            RaisePropertyChanged(() => RefreshRates);
            RaisePropertyChanged(() => Resolution);
            RaisePropertyChanged(() => RefreshRateToString);
            RaisePropertyChanged(() => VideoFormatRank);
            RaisePropertyChanged(() => AudioFormatRank);
            RaisePropertyChanged(() => VideoFormatToString);
            RaisePropertyChanged(() => AudioFormatToString);
            RaisePropertyChanged(() => TimingsToString);
            RaisePropertyChanged(() => IsYUV420Supported);
            RaisePropertyChanged(() => ManufactureName);
            RaisePropertyChanged(() => FilePath);
            RaisePropertyChanged(() => IsSelected);
            RaisePropertyChanged(() => IsLanterex);
            RaisePropertyChanged(() => IsSaved);
            RaisePropertyChanged(() => IsEDIDInLibrary);
            RaisePropertyChanged(() => IsUnreadable);
            RaisePropertyChanged(() => IsAudioAvailable);
            RaisePropertyChanged(() => IsExtended);
        }

        #endregion

        #region Properties

        public IEDIDScreener EdidScreener
        {
            get => _EdidScreener;
            set
            {
                if (_EdidScreener == value) return;  // not changed

                _EdidScreener = value;
                IsSupported = _EdidScreener == null || _EdidScreener.Allow(this);

                RaisePropertyChanged(() => EdidScreener);
            }
        }

        public object Owner { get; set; }
        
        /// <summary>
        /// Gets and sets the rank of this EDID's supported video formats.
        /// </summary>
        public EDIDVideoFormat VideoFormatEnum
        {
            get => _mVideoFormatEnum;
            protected set
            {
                if (_mVideoFormatEnum != value)
                {
                    _mVideoFormatEnum = value;
                    UpdateVideoProperties(value);
                    RaisePropertyChanged(() => VideoFormatEnum);
                }
            }
        }

        private void UpdateVideoProperties(EDIDVideoFormat vVideo)
        {
            _mVideoFormatRank = (int)vVideo;
            VideoFormatToString = EdidManagerGlobal.Formatters.Video(VideoFormatRank);
        }
        
        /// <summary>
        /// Gets and sets the rank of this EDID's supported audio formats.
        /// </summary>
        public EDIDAudioFormat AudioFormatEnum
        {
            get => _mAudioFormatEnum;
            protected set
            {
                if (_mAudioFormatEnum != value)
                {
                    _mAudioFormatEnum = value;
                    UpdateAudioProperties(value);
                    RaisePropertyChanged(() => AudioFormatEnum);
                }
            }
        }
        public bool IsAudioAvailable => _mIsAudioAvailable;

        private void UpdateAudioProperties(EDIDAudioFormat vAudio)
        {
            _mAudioFormatRank = (int)vAudio;
            AudioFormatToString = EdidManagerGlobal.Formatters.Audio(AudioFormatRank);
            _mIsAudioAvailable = !vAudio.Equals(EDIDAudioFormat.None) && !vAudio.Equals(EDIDAudioFormat.NA);
            _mIsExtended = _mIsAudioAvailable;
        }

        /// <summary>
        /// The Rate of this EDID as a refresh rate enum.
        /// </summary>
        public Enum RefreshRateEnum
        {
            get => _mRefreshRateEnum;
            private set
            {
                if (!_mRefreshRateEnum.Equals(value))
                {
                    _mRefreshRateEnum = value;
                    RaisePropertyChanged(() => RefreshRateEnum);
                }
            }
        }

        /// <summary>
        /// The Resolution of this EDID as a resolution enum.
        /// </summary>
        public Enum ResolutionEnum
        {
            get => _mResolutionEnum;
            private set
            {
                if (!_mResolutionEnum.Equals(value))
                {
                    _mResolutionEnum = value;
                    RaisePropertyChanged(() => ResolutionEnum);
                }
            }
        }

        /// <summary>
        /// ViewModel for Binary Parameter that represents the EDID byte data. 
        /// This is pushed to the device to create EDID Tables.
        /// </summary>
        public BinaryParameterVM EDIDData => _mEDIDData;

        /// <summary>
        /// The EDID File defining the various properties that could be extracted from the device... as well as the binary data.
        /// </summary>
        public IEDIDFileVM EDIDFile
        {
            get => _mEDIDFile;
            set
            {
                if (_mEDIDFile != value)
                {
                    _mEDIDFile = value;
                    RaisePropertyChanged(() => EDIDFile);
                }
            }
        }

        /// <summary>
        /// Not supported yet. But here for future use.
        /// </summary>
        public IMenuItem Menu
        {
            get => throw new NotSupportedException("Menus are not yet supported for EDIDTableNodeVM.");
            set => throw new NotSupportedException("Menus are not yet supported for EDIDTableNodeVM.");
        }

        /// <summary>
        /// UI Prop for Multi Select to know that this node is selected or not.
        /// </summary>
        public bool IsSelected
        {
            get => _mIsSelected;
            set
            {
                if (_mIsSelected != value)
                {
                    _mIsSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }

        /// <summary>
        /// Checks if the manufacturer is the device maker or not
        /// </summary>
        public bool IsLanterex => _mIsLanterex;

        /// <summary>
        /// If EDID can be parsed to find the horizontal resolution, save it here.
        /// </summary>
        public int HorizontalResolution => _mHorizontalResolution;

        /// <summary>
        /// If EDID can be parsed to find the vertical resolution, save it here.
        /// </summary>
        public int VerticalResolution => _mVerticalResolution;

        /// <summary>
        /// Resolution as a string, which is parsed from the API.
        /// </summary>
        public string Resolution => _mResolutionString;

        /// <summary>
        /// List of supported refresh rates as a double.
        /// </summary>
        public IList<double> RefreshRates => _mRefreshRates;

        /// <summary>
        /// Timings converted to a string.
        /// </summary>
        public string TimingsToString => _mTimingString;

        /// <summary>
        /// Refresh Rate converted to a string.
        /// </summary>
        public string RefreshRateToString => _mRefreshRateString;

        /// <summary>
        /// Video format converted to a string.
        /// </summary>
        public string VideoFormatToString
        {
            get => _mVideoFormatString;
            private set
            {
                if (_mVideoFormatString != value)
                {
                    _mVideoFormatString = value;
                    RaisePropertyChanged(() => VideoFormatToString);
                }
            }
        }

        /// <summary>
        /// Audio format converted to a string.
        /// </summary>
        public string AudioFormatToString
        {
            get => _mAudioFormatString;
            private set
            {
                if (_mAudioFormatString != value)
                {
                    _mAudioFormatString = value;
                    RaisePropertyChanged(() => AudioFormatToString);
                }
            }
        }

        /// <summary>
        /// Video format converted to rank number.
        /// </summary>
        public int VideoFormatRank => _mVideoFormatRank;

        /// <summary>
        /// Audio format converted to rank number.
        /// </summary>
        public int AudioFormatRank => _mAudioFormatRank;

        /// <summary>
        /// Name of the manufacturer.
        /// </summary>
        public string ManufactureName => _mManufacturer;

        /// <summary>
        /// Path of the file this EDID was read from, if any.
        /// </summary>
        public string FilePath => _mFilePath;

        /// <summary>
        /// True when the table node has no resolution values, so the properties are read from the EDID data.
        /// </summary>
        public bool IsReadFromFileOnly => _mIsReadFromFileOnly;

        /// <summary>
        /// Whether the resolution is interlaced.
        /// </summary>
        public bool IsInterlaced => _mIsInterlaced;

        /// <summary>
        /// Whether the resolution is an HDTV resolution.
        /// </summary>
        public bool IsHDTVResolution => _mIsHDTV;

        /// <summary>
        /// YUV420 allows us for more bandwidth and still pass the resolution.
        /// </summary>
        public bool IsYUV420Supported => _mIsYUV420Supported;

        /// <summary>
        /// If file path specifies that this file was saved in the downloads folder.
        /// </summary>
        public bool IsSaved => _mFilePath != null && _mFilePath.Contains(EdidManagerGlobal.Paths.DownloadsFolder);

        /// <summary>
        /// Live operation status. Will return whether or not the save edid command is currently running or not.
        /// </summary>
        public bool IsSaveEdidOperationInProgress => _IsSaveEdidOperationInProgress;

        /// <summary>
        /// Whether the EDID screener allows this EDID.
        /// </summary>
        public bool IsSupported
        {
            get => _IsSupported;
            set
            {
                if (_IsSupported == value) return;  // no change for firing updated

                _IsSupported = value;
                RaisePropertyChanged(() => IsSupported);
            }
        }

        /// <summary>
        /// The scope of the EDID Library where all EDIDs come from.
        /// </summary>
        public EDIDLibraryFolders LibraryScope => _mLibraryScope;

        /// <summary>
        /// Whether this EDID exists in the EDID library.
        /// </summary>
        public bool IsEDIDInLibrary
        {
            get => _mIsEDIDInLibrary;
            private set
            {
                _mIsEDIDInLibrary = value;
                RaisePropertyChanged(() => IsEDIDInLibrary);
                RaisePropertyChanged(() => IsUnreadable);
            }
        }

        /// <summary>
        /// True when the EDID data had to be read from file but could not be parsed.
        /// </summary>
        public bool IsUnreadable => IsReadFromFileOnly && EDIDFile is EmptyEDIDFileVM;

        /// <summary>
        /// Is Extended EDID... Checks if the audio is available or not.
        /// </summary>
        public bool IsExtended => _mIsExtended;

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            if (obj is IEDIDTableNodeVM item && ResolutionEnum.Equals(item.ResolutionEnum) && RefreshRateEnum.Equals(item.RefreshRateEnum) &&
                VideoFormatEnum.Equals(item.VideoFormatEnum) && AudioFormatEnum.Equals(item.AudioFormatEnum) && IsHDTVResolution.Equals(item.IsHDTVResolution) && IsInterlaced.Equals(item.IsInterlaced))
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            int hash = ResolutionEnum.GetHashCode();
            int hash2 = RefreshRateEnum.GetHashCode();
            int hash3 = VideoFormatEnum.GetHashCode();
            int hash4 = AudioFormatEnum.GetHashCode();
            int hash5 = IsHDTVResolution.GetHashCode();
            int hash6 = IsInterlaced.GetHashCode();

            return hash ^ hash2 ^ hash3 ^ hash4 ^ hash5 ^ hash6;
        }

        #endregion

        public string MakeFileName()
        {
            return EDIDPaths.ValidateEdidFileName($"{ManufactureName}_{Resolution}_{RefreshRates.FirstOrDefault().ToString(System.Globalization.CultureInfo.InvariantCulture)}_{VideoFormatToString}_{AudioFormatToString}");
        }

        public void SaveEDID(Action<bool, IEDIDFileVM> saveCompletedAction)
        {
            _IsSaveEdidOperationInProgress = true;
            OnSaveOperationProgress?.Invoke(this, new SaveOperationEventArgs(SaveOperationEventArgs.ProgressType.Started));
            
            _saveEDIDOperation = new SaveEDIDOperation(this, EdidManagerGlobal.Paths.DownloadsFolder, saveCompletedAction);
            _saveEDIDOperation?.Execute();
            _saveEDIDOperation = null;

            _IsSaveEdidOperationInProgress = false;
            OnSaveOperationProgress?.Invoke(this, new SaveOperationEventArgs(SaveOperationEventArgs.ProgressType.Completed));
        }

        protected override void CleanUp()
        {
            UnSubscribeEvents();
            
            base.CleanUp();
            
            this.EdidScreener = null;
            this.Owner = null;
            _mEDIDTableNode = null;
            _mEDIDData = null;

            _saveEDIDOperation?.Dispose();
            _saveEDIDOperation = null;
        }
    }
}
