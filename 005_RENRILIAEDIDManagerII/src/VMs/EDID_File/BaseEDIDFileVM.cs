namespace RENRILIA.EDIDManager.II.VMs.EDID_File
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using Contracts;
    using RENRILIA.EDIDManager.II.Factory;
    using RENRILIA.EDIDManager.II.Helpers;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Logging;
    using RENRILIA.Infrastructure.Services;
    using RENRILIA.Infrastructure.ViewModels;
    using Lanterex.EDIDLib;

    using Enums;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Collections;

    public abstract class BaseEDIDFileVM :
        ViewModelBase
        , IEDIDFileVM
    {
        #region Private Fields

        /// <summary>   The menu.</summary>
        private IMenuItem _Menu;

        /// <summary>   true to multi refresh rate.</summary>
        private bool _IsMultiRefreshRate;

        /// <summary>   The refresh rates.</summary>
        private IList<double> _RefreshRates = new List<double>();

        /// <summary>   true if this object is selected.</summary>
        private bool _IsSelected;

        /// <summary>   true if this object is supported.</summary>
        private bool _IsSupported = true;

        /// <summary>   true if this object is output connected.</summary>
        private bool _IsOutputConnected;

        /// <summary>   true if this object is null.</summary>
        private bool _isNull;

        /// <summary>   true if this object is lanterex.</summary>
        private bool _isLanterex;

        #endregion

        #region Events

        /// <summary>   Occurs when Selection Changed.</summary>
        public event EventHandler SelectionChanged;

        #endregion

        #region IEDIDFileVM implementations

        #region IEDIDTiming        

        /// <summary>
        /// Gets the HorizontalPolarity property.
        /// </summary>
        public Lanterex.EDIDLib.HorizontalPolarity HorizontalPolarity { get; protected set; }

        /// <summary>
        /// Gets the VerticalPolarity property.
        /// </summary>
        public Lanterex.EDIDLib.VerticalPolarity VerticalPolarity { get; protected set; }       

        /// <summary>
        /// Gets the HorizontalBackPorch property.
        /// </summary>
        public int HorizontalBackPorch { get; protected set; }

        /// <summary>
        /// Gets the VerticalBackPorch property.
        /// </summary>
        public int VerticalBackPorch { get; protected set; }

        /// <summary>
        /// Gets the HorizontalTotal property.
        /// </summary>
        public int HorizontalTotal { get; protected set; }

        /// <summary>
        /// Gets the VerticalTatal property.
        /// </summary>
        public int VerticalTotal { get; protected set; }

        /// <summary>
        /// Gets the HorizontalPwidth property.
        /// </summary>
        public int HorizontalPulseWidth { get; protected set; }

        /// <summary>
        /// Gets the VerticalPulseWidth property.
        /// </summary>
        public int VerticalPulseWidth { get; protected set; }

        /// <summary>
        /// Gets the stero property.
        /// </summary>
        public StereoMode StereoMode { get; protected set; }

        /// <summary>
        /// Gets the PixelClock property.
        /// </summary>
        public float PixelClock { get; protected set; }

        /// <summary>
        /// Gets the HorizontalBlanking property.
        /// </summary>
        public int HorizontalBlanking { get; protected set; }

        /// <summary>
        /// Gets the VerticalBlanking property.
        /// </summary>
        public int VerticalBlanking { get; protected set; }

        #endregion        

        /// <summary>
        /// Gets or sets the current menu state for the EDID File List (All, Category (e.g. HDMI 2.0, HDMI 1.4, HDMI 1.3), or Favorite).
        /// </summary>
        /// <value>
        /// The menu.
        /// </value>
        public IMenuItem Menu
        {
            get
            {
                return this._Menu;
            }
            set
            {
                if (this._Menu != value)
                {
                    this._Menu = value;
                    RaisePropertyChanged(() => this.Menu);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this object is multi refresh rate.
        /// </summary>
        /// <value>
        /// true if this object is multi refresh rate, false if not.
        /// </value>
        public bool IsMultiRefreshRate
        {
            get
            {
                return _IsMultiRefreshRate;
            }
            set
            {
                if (_IsMultiRefreshRate != value)
                {
                    _IsMultiRefreshRate = value;
                    RaisePropertyChanged(() => IsMultiRefreshRate);
                }
            }
        }

        /// <summary>
        /// Gets or sets the refresh rates.
        /// </summary>
        /// <value>
        /// The refresh rates.
        /// </value>
        public IList<double> RefreshRates
        {
            get
            {
                return _RefreshRates;
            }
            set
            {
                if (this._RefreshRates != value)
                {
                    this._RefreshRates = value;
                    RaisePropertyChanged(() => RefreshRates);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this IEDIDFileVM object is selected.
        /// </summary>
        /// <value>
        /// true if this IEDIDFileVM object is selected, false if not.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return this._IsSelected;
            }
            set
            {
                if (this._IsSelected == value)
                    return;

                this._IsSelected = value;
                RaisePropertyChanged(() => this.IsSelected);

                this.SelectionChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this IEDIDFileVM object is supported.
        /// </summary>
        /// <value>
        /// true if this IEDIDFileVM object is supported, false if not.
        /// </value>
        public bool IsSupported
        {
            get
            {
                return this._IsSupported;
            }
            set
            {
                if (this._IsSupported == value)
                    return;

                this._IsSupported = value;
                RaisePropertyChanged(() => this.IsSupported);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this IEDIDFileVM object is output connected.
        /// </summary>
        /// <value>
        /// true if this IEDIDFileVM object is output connected, false if not.
        /// </value>
        public bool IsOutputConnected
        {
            get
            {
                return this._IsOutputConnected;
            }
            set
            {
                if (this._IsOutputConnected == value)
                    return;

                this._IsOutputConnected = value;
                RaisePropertyChanged(() => this.IsOutputConnected);
            }
        }

        /// <summary>   true if this IEDIDFileVM object is file.</summary>
        /// <value><c>true</c> if this IEDIDFileVM object is file; otherwise, <c>false</c>.</value>
        public virtual bool IsFile => true;

        /// <summary>
        /// Gets or sets a value indicating whether this IEDIDFileVM object is null.
        /// </summary>
        /// <value>
        /// true if this IEDIDFileVM object is null, false if not.
        /// </value>
        public bool IsNull
        {
            get
            {
                return this._isNull;
            }
            protected set
            {
                if (this._isNull == value)
                    return;

                this._isNull = value;
                RaisePropertyChanged(() => this.IsNull);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this IEDIDFileVM object is lanterex.
        /// </summary>
        /// <value>
        /// true if this IEDIDFileVM object is lanterex, false if not.
        /// </value>
        public bool IsLanterex
        {
            get
            {
                return this._isLanterex;
            }
            protected set
            {
                if (this._isLanterex == value)
                    return;

                this._isLanterex = value;
                RaisePropertyChanged(() => this.IsLanterex);
            }
        }

        /// <summary>
        /// Gets or sets the number of extension blocks.
        /// </summary>
        /// <value>
        /// The extension block count.
        /// </value>
        public virtual Int32 ExtensionBlockCount { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether this IEDIDFileVM object is yUV420 supported.
        /// </summary>
        /// <value>
        /// true if this IEDIDFileVM object is yUV420 supported, false if not.
        /// </value>
        public Boolean IsYUV420Supported { get; protected set; }
      
        /// <summary>
        /// Determine is available audio.
        /// </summary>
        /// <value>
        /// True if is available audio, false if not.
        /// </value>
        public Boolean IsAudioAvailable { get; protected set; }

        /// <summary>   true if this IEDIDFileVM object is video available.</summary>
        /// <value><c>true</c> if this IEDIDFileVM object is video available; otherwise, <c>false</c>.</value>
        public virtual bool IsVideoAvailable { get; protected set; }

        /// <summary>   true if this IEDIDFileVM object is unreadable.</summary>
        /// <value><c>true</c> if this IEDIDFileVM object is unreadable; otherwise, <c>false</c>.</value>
        public virtual Boolean IsUnreadable { get; protected set; }

        /// <summary>   true if this IEDIDFileVM object is analog.</summary>
        /// <value><c>true</c> if this IEDIDFileVM object is analog; otherwise, <c>false</c>.</value>
        public virtual Boolean IsAnalog { get; private set; }

        /// <summary>   Full pathn of the file path.</summary>
        /// <value>The full pathname of the file path.</value>
        public virtual String FilePath { get; private set; }

        /// <summary>   Filename of the file.</summary>
        /// <value>The name of the file.</value>
        public virtual String FileName { get; private set; }

        /// <summary>   Source of the EDIDSource.</summary>
        /// <value>The source.</value>
        public virtual EDIDSource Source { get; private set; }

        /// <summary>
        /// Type of video format (DVI, HDMI, Both)
        /// </summary>
        public virtual EDIDVideoFormat VideoFormat { get; private set; }

        /// <summary>   Gets or sets the video format rank.</summary>
        /// <value>The video format rank.</value>
        public virtual Int32 VideoFormatRank { get; protected set; }

        /// <summary>   Gets or sets the video format to string.</summary>
        /// <value>The video format to string.</value>
        public virtual String VideoFormatToString { get; set; }

        /// <summary>   Type of audio codec (PCM, etc.)</summary>
        /// <value>The type of the audio codec.</value>
        public virtual EDIDAudioFormat AudioFormat { get; private set; }

        /// <summary>   Gets or sets the audio format rank.</summary>
        /// <value>The audio format rank.</value>
        public virtual Int32 AudioFormatRank { get; protected set; }

        /// <summary>   Gets or sets the audio format to string.</summary>
        /// <value>The audio format to string.</value>
        public virtual String AudioFormatToString { get; set; }

        /// <summary>   Values that represent Color Bit Depth.</summary>
        /// <value>The color bit depth.</value>
        public virtual System.Lazy<ColorBitDepth> ColorBitDepth { get; protected set; }

        /// <summary>
        /// Refresh Rate as a number (60, 45, etc.)
        /// </summary>
        public virtual Double RefreshRate { get; private set; }

        /// <summary>   Gets the refresh rate to string.</summary>
        /// <value>The refresh rate to string.</value>
        public virtual String RefreshRateToString { get; private set; }

        /// <summary>
        /// Device resolution
        /// </summary>
        public virtual String DeviceResolution { get; private set; }

        /// <summary>
        /// edid resolution as a number (720p, 1080p, etc.)
        /// </summary>
        public virtual String Resolution { get; private set; }

        /// <summary>
        /// edid resolution (ex: 720p (1280x720), 1080i (1920x540))
        /// </summary>
        public string DetailedResolution
        {
            get
            {
                if(IsHDTVResolution)
                {
                    if(Resolution == "1080i")
                        return $"{Resolution} ({"1920x540"})";

                    return $"{Resolution} ({DeviceResolution})";
                }

                return Resolution;
            }
        }

        /// <summary>   Gets a value indicating whether this object is HDTV resolution.</summary>
        /// <value><c>true</c> if this object is HDTV resolution; otherwise, <c>false</c>.</value>
        public virtual Boolean IsHDTVResolution { get; private set; }

        /// <summary>   Gets the resolution video string.</summary>
        /// <value>The resolution video string.</value>
        public virtual String ResolutionVideoString { get; private set; }

        /// <summary>   Gets the horizontal resolution.</summary>
        /// <value>The horizontal resolution.</value>
        public virtual Int32 HorizontalResolution { get; private set; }

        /// <summary>   Gets the vertical resolution.</summary>
        /// <value>The vertical resolution.</value>
        public virtual Int32 VerticalResolution { get; private set; }

        /// <summary>   Gets the timings to string.</summary>
        /// <value>The timings to string.</value>
        public virtual String TimingsToString { get; private set; }

        /// <summary>   Gets all timings.</summary>
        /// <value>All timings.</value>
        public virtual IEnumerable<IEDIDTiming> AllTimings { get; private set;}

        /// <summary>
        /// Whether this EDID extends past 128 bytes.  This can be extension blocks or monitor array.
        /// </summary>
        public virtual Boolean IsExtended { get; protected set; }

        /// <summary>   Gets the desciptor one audio maximum channel.</summary>
        /// <value>The desciptor one audio maximum channel.</value>
        public virtual Int32 DesciptorOneAudioMaxChannel { get; private set; }

        /// <summary>   Gets the desciptor two audio maximum channel.</summary>
        /// <value>The desciptor two audio maximum channel.</value>
        public virtual Int32 DesciptorTwoAudioMaxChannel { get; private set; }

        /// <summary>   Gets the totat descriptors.</summary>
        /// <value>The totat descriptors.</value>
        public virtual Int32 TotatDescriptors { get; private set; }

        /// <summary>   Gets a value indicating whether this object is interlaced.</summary>
        /// <value><c>true</c> if this object is interlaced; otherwise, <c>false</c>.</value>
        public virtual Boolean IsInterlaced { get; private set; }

        /// <summary>   Gets the name of the manufacture.</summary>
        /// <value>The name of the manufacture.</value>
        public virtual String ManufactureName { get; private set; }

        /// <summary>
        /// The size in bytes of EDIDBuffer
        /// </summary>
        public virtual Int32 EDIDBufferSize { get; private set; }

        /// <summary>   Gets the edid buffer.</summary>
        /// <value>The edid buffer.</value>
        public virtual Byte[] EDIDBuffer { get; private set; }
        #endregion

        #region Constructors

        /// <summary>   Initializes a new instance of the <see cref="BaseEDIDFileVM"/> class.</summary>
        protected BaseEDIDFileVM()                    
        {
            this.InitializeProperties();
        }

        /// <summary>   Initializes a new instance of the <see cref="BaseEDIDFileVM"/> class.</summary>
        /// <param name="FilePath"> The full pathname of the file.</param>
        protected BaseEDIDFileVM(String FilePath) 
        {
            this.InitializeProperties();
        }

        /// <summary>   Initializes the properties.</summary>
        private void InitializeProperties()
        {
            this.ExtensionBlockCount = 0;
            this.IsYUV420Supported = false;            
            this.IsExtended = false;

            this.IsMultiRefreshRate = false;
            this._RefreshRates = new List<Double>();
        }
        #endregion

        #region Public Methods

        /// <summary>   Gets a file.</summary>
        /// <param name="destinationPath">  Pathname of the destination file.</param>
        /// <returns>   The file.</returns>
        public IEDIDFileVM CopyGetFile(String destinationPath)
        {
            if (this.IsNull) 
                return EDIDVMFactory.CreateEDIDVM(String.Empty);

            try
            {
                String fileName = String.IsNullOrEmpty(this.FilePath) ? this.MakeFileName() : Path.GetFileName(this.FilePath);                
                return EDIDVMFactory.CreateEDIDVM(this.EDIDBuffer, Path.Combine(destinationPath, fileName));
            }
            catch
            { return EDIDVMFactory.CreateEDIDVM(string.Empty); }
        }

        /// <summary>
        /// Makes a file name.
        /// </summary>
        /// <returns>
        /// Return the valid generated file name.
        /// </returns>
        public String MakeFileName()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.ManufactureName);
            sb.Append("_");
            sb.Append(this.Resolution);
            sb.Append("_");
            sb.Append(this.RefreshRate.ToString(CultureInfo.InvariantCulture));
            sb.Append("_");
            sb.Append(this.VideoFormatToString);
            sb.Append("_");
            sb.Append(this.AudioFormat.ToString());
            return EDIDPaths.ValidateEdidFileName(sb.ToString());
        }

        #endregion

        #region CleanUp logic

        /// <summary>
        /// Cleans up the ViewModel and
        /// returns the ViewModel in a null state
        /// </summary>
        protected override void CleanUp()
        {
            try
            {                
                base.CleanUp();
            }
            catch (Exception ex)
            {
                this.LoggerInstance.WriteError(
                    new Exception("BaseEDIDFileVM dispose exception for EDIDManager II", ex));
            }           
        }

        #endregion
    }
}
