/*
 * Builds the full EDID report as an ordered ObservableCollection of row view models. It adds
 * summary rows, then base-block (block 0) sections, then extension-block sections, each produced
 * through a ViewModelFactory created lazily from the EDID content DTO. The rows are built once in
 * the constructor and rebuilt from scratch when ShowHexData changes the hex flag. The new
 * collection instance is announced through PropertyChanged on ReportRows.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;

    using RENRILIA.EDIDEditor.Main.ViewModels;
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Contracts.Resources;
    using RENRILIA.Infrastructure.Resources;
    using RENRILIA.Infrastructure.ViewModels;

    internal class EDIDReportVM : ViewModel, IEDIDReportVM
    {
        #region Fields
        private readonly IEDIDContentDTO _edidContentDTO;

        /// <summary>
        /// Decides whether HexData sections are generated for block 0, the CEA block, unsupported
        /// blocks and the trailing block warning.
        /// </summary>
        private bool _isHexDataShown;

        private ObservableCollection<IReportRowVM> _reportRows;

        private IViewModelFactory _viewModelFactory;
        #endregion

        public string EDIDReportHeader
        {
            get
            {
                return this.ResourceLocator.GetResourceString(@"Fixed_EDIDReportHeader");
            }
        }

        #region Constructors
        /// <summary>
        /// Construction builds the whole report immediately, so the DTO must already be fully
        /// populated.
        /// </summary>
        public EDIDReportVM(IEDIDContentDTO edidContent, bool isHexDataShown)
            : base(ResourceLocatorDefault.Instance)
        {
            _edidContentDTO = edidContent;
            _isHexDataShown = isHexDataShown;
            this.InitializeReportRows();
        }
        #endregion

        #region Properties

        public ObservableCollection<IReportRowVM> ReportRows
        {
            get
            {

                // The lazy creation matters for ordering: InitializeSummaryReportRows goes through
                // this property and creates the collection, while the AddReportRows overloads
                // write to _reportRows directly, so the summary rows must be added first.
                return _reportRows ?? (_reportRows = new ObservableCollection<IReportRowVM>());
            }
        }

        /// <summary>
        /// Shows or hides the Hex data
        /// </summary>
        /// <param name="isHexDataShown"></param>
        public void ShowHexData(bool isHexDataShown)
        {
            _isHexDataShown = isHexDataShown;
            this.RefreshDisplayData();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Replaces the collection instead of clearing it, fills the new one, and only then raises
        /// PropertyChanged, so bindings switch to a complete list in one step.
        /// </summary>
        private void RefreshDisplayData()
        {

            _reportRows = new ObservableCollection<IReportRowVM>();
            this.InitializeReportRows();
            this.RaisePropertyChanged(() => this.ReportRows);
        }

        private IViewModelFactory ViewModelFactory
        {
            get
            {
                // The factory is created once and reused across refreshes, so it always reflects
                // the DTO given to the constructor.
                return _viewModelFactory
                       ?? (_viewModelFactory = new ViewModelFactory(_edidContentDTO));
            }
        }

        /// <summary>
        /// Section order here sets the row order of the report: summary, then block 0, then
        /// extension blocks.
        /// </summary>
        private void InitializeReportRows()
        {
            this.InitializeSummaryReportRows();

            this.InitializeBlock0ReportRows();

            this.InitializeExtensionBlockReportRows();

        }
        private void InitializeSummaryReportRows()
        {
            this.ReportRows.Add(new MainHeaderRowVM(this.ResourceLocator.GetResourceString(@"Fixed_SummaryTableHeader")));

            foreach (var rowItem in this.ViewModelFactory.CreateSummaryVM().GenerateReportRowContent())
            {
                this.ReportRows.Add(rowItem);
            }
            this.ReportRows.Add(new TitleIndentedVM(string.Empty));
        }

        private void InitializeBlock0ReportRows()
        {
            
            // Block 0 sections appear in this fixed order, and the hex dump is inserted right
            // after the title only when the flag is set.
            this.AddReportRows(Block0SectionType.BlockTitle);
            if (_isHexDataShown)
            {
                this.AddReportRows(Block0SectionType.HexData);
            }
            this.AddReportRows(Block0SectionType.VendorProductInfo);
            this.AddReportRows(Block0SectionType.DisplayParameters);
            this.AddReportRows(Block0SectionType.ColorCharacteristics);
            this.AddReportRows(Block0SectionType.Timings);
            this.AddReportRows(Block0SectionType.Descriptor1);
            this.AddReportRows(Block0SectionType.Descriptor2);
            this.AddReportRows(Block0SectionType.Descriptor3);
            this.AddReportRows(Block0SectionType.Descriptor4);
            this.AddReportRows(Block0SectionType.ExtensionDetails);
        }

        private void InitializeExtensionBlockReportRows()
        {
            // Counts extension blocks handled so far; it also serves as the block number passed to
            // the factory.
            int lastProcessedBlockNumber = 0;

            // The CEA block is reported as block 1 only when it exists and has a non-empty
            // extension tag.
            if (_edidContentDTO.CEABlock != null && !string.IsNullOrEmpty(_edidContentDTO.CEABlock.ExtensionTag))
            {
                lastProcessedBlockNumber++;
                this.AddCEABlockReportRows(lastProcessedBlockNumber);

            }
            if (_edidContentDTO.UnsupportedExtensionBlocks.Count > 0)
            {
                // Receives the number of the last block already processed (0 or 1), and afterwards
                // the counter moves past all unsupported blocks at once.
                this.AddReportRows(lastProcessedBlockNumber);
                lastProcessedBlockNumber += _edidContentDTO.UnsupportedExtensionBlocks.Count;
            }
            // If the extension count declared in the VESA block differs from the number processed,
            // only the next block is reported as invalid. For example, with a CEA block, no
            // unsupported blocks and a declared count of 2, the counter becomes 2 and
            // expectedStartIndex = 2*128+128 = 384.
            if (_edidContentDTO.VESABlock.ExtensionBlock != lastProcessedBlockNumber)
            {
                lastProcessedBlockNumber++;
                var expectedStartIndex = (lastProcessedBlockNumber * 128) + 128;
                // Requires enough bytes to cover that whole block; block 2 spans bytes 256–383, so
                // the buffer needs at least 384 bytes, otherwise no warning is shown.
                if (_edidContentDTO.EDIDBuffer.Count >= expectedStartIndex)
                {
                    List<IReportRowVM> tempListRowVM = new List<IReportRowVM>
                                                             {
                                                                 new TitleRowVM(string.Format(this.ResourceLocator.GetResourceString(@"Fixed_InvalidBlockWarning"), lastProcessedBlockNumber)),
                                                                 new TitleIndentedVM(string.Empty)
                                                             };

                    foreach (var rowItem in tempListRowVM)
                    {
                        this.ReportRows.Add(rowItem);
                    }

                    if (_isHexDataShown)
                    {
                        // The hex dump of the invalid block reuses the CEA hex-data section,
                        // generated for the warned block number.
                        this.AddReportRows(CEABlockSectionType.HexData, lastProcessedBlockNumber);
                    }
                }
            }
        } 

        private void AddReportRows(int blockNumber)
        {
            foreach (var block in this.ViewModelFactory.CreateUnsupportedBlockVM(blockNumber, _isHexDataShown))
            {
                foreach (var rowItem in block.GenerateReportRowContent())
                {
                    _reportRows.Add(rowItem);
                }
            }
        }

        private void AddReportRows(Block0SectionType reportRowType)
        {
            foreach (var rowItem in this.ViewModelFactory.CreateBlock0VM(reportRowType).GenerateReportRowContent())
            {
               _reportRows.Add(rowItem);
            }
        }

        private void AddReportRows(CEABlockSectionType reportRowType, int blockNumber)
        {
            foreach (var block in this.ViewModelFactory.CreateCEABlockVM(reportRowType, blockNumber))
            {
                foreach (var rowItem in block.GenerateReportRowContent())
                {
                    _reportRows.Add(rowItem);
                }
            }
        }

        /// <summary>
        /// CEA sections appear in this order: title, optional hex dump, header, data blocks, then
        /// detailed timing descriptors.
        /// </summary>
        private void AddCEABlockReportRows(int blockNumber)
        {
            this.AddReportRows(CEABlockSectionType.BlockTitle, blockNumber);
            if (_isHexDataShown)
            {
                this.AddReportRows(CEABlockSectionType.HexData, blockNumber);
            }

            this.AddReportRows(CEABlockSectionType.Header, blockNumber);
            this.AddReportRows(CEABlockSectionType.DataBlock, blockNumber);
            this.AddReportRows(CEABlockSectionType.DTDs, blockNumber);
        }

        #endregion
       
    }

}
