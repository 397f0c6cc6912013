/*
 * Presents a monitor range limits descriptor as a report section: horizontal and vertical scan
 * rate ranges, plus the maximum pixel clock. The header is a localized format string filled with
 * the descriptor number. ScanRange builds a two-entry dictionary keyed by orientation on its first
 * read and returns that same dictionary afterwards, while MaximumPixelClock is formatted on every
 * read. A null descriptor is accepted, and every value then shows the localized not-applicable
 * text. GenerateReportRowContent reads these properties to produce a header row, three labelled
 * rows and a blank spacer row.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RENRILIA.EDIDEditor.Main.Interfaces;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    [Export(typeof(IMonitorRangeLimitsVM))]
    public class MonitorRangeLimitsVM : ViewModel, IMonitorRangeLimitsVM
    {
        #region Private Members

        private readonly IMonitorRangeLimits _monitorRangeLimitsDescriptor;
        private readonly int _descriptorNumber;
        /// <summary>
        /// Cache for ScanRange, null until the first read. The descriptor field is readonly, so the
        /// cache is always built from the same descriptor object.
        /// </summary>
        private IDictionary<Orientation, string> _scanRange;

        #endregion //Private Members

        #region Private References

        private string HScanRangeLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_HScanRangeLabel"); }
        }

        private string VScanRangeLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_VScanRangeLabel"); }
        }

        private string MaxPixelClockLabel
        {
            get { return ResourceLocator.GetResourceString("Fixed_MaxPixelClockLabel"); }
        }

        #endregion //Private References

        #region Constructor

        public MonitorRangeLimitsVM(IMonitorRangeLimits descriptor, int descriptorNumber)
            : base(ResourceLocatorDefault.Instance)
        {
            _monitorRangeLimitsDescriptor = descriptor;
            _descriptorNumber = descriptorNumber;
        }

        #endregion //Constructor

        #region IDescriptorVM

        public string DescriptorHeader
        {
            get
            {
                // The descriptor number, for example 3, is substituted into the localized header
                // format.
                return string.Format(
                    ResourceLocator.GetResourceString("Fixed_MonitorRangeLimitsDescriptorSectionHeader"),
                    _descriptorNumber);
            }
        }
        #endregion //IDescriptorVM

        #region Private References

        private string SectionHeader
        {
            get { return DescriptorHeader; }
        }

        #endregion //Private References

        #region Public Properties

        public string MaximumPixelClock
        {
            get
            {
                // The value and the unit text "MHz" are passed to StringDisplayHelper, which
                // produces the display string.
                return (_monitorRangeLimitsDescriptor == null)
                    ? ResourceLocator.GetResourceString("Fixed_NotApplicable")
                    : StringDisplayHelper.GetDisplayString(
                        _monitorRangeLimitsDescriptor.MaximumSupportedPixelClock, "MHz");
            }
        }

        public IDictionary<Orientation, string> ScanRange
        {
            get
            {
                // Both orientations get the same not-applicable text, so both scan rows in the
                // report still have a value to show.
                if (_monitorRangeLimitsDescriptor == null)
                {
                    string notApplicable = ResourceLocator.GetResourceString("Fixed_NotApplicable");
                    return _scanRange ?? (_scanRange = new Dictionary<Orientation, string>
                                                {
                                                    { Orientation.Horizontal, notApplicable },
                                                    { Orientation.Vertical, notApplicable }
                                                });
                }

                // Horizontal rates are labelled in kHz and vertical rates in Hz. For example, a
                // horizontal minimum of 30 and maximum of 83 give "30 - 83 kHz", and 56 to 76
                // vertically give "56 - 76 Hz". Both of the model's rate dictionaries need entries
                // for both orientations, or the indexer throws while the cache is built.
                return _scanRange ?? (_scanRange = new Dictionary<Orientation, string>
                                                {
                                                    {
                                                        Orientation.Horizontal,
                                                        string.Format(
                                                            "{0} - {1} kHz",
                                                            _monitorRangeLimitsDescriptor.
                                                                MinimumScanRangeRate[Orientation.Horizontal],
                                                            _monitorRangeLimitsDescriptor.
                                                                MaximumScanRangeRate[Orientation.Horizontal])
                                                        },
                                                    {
                                                        Orientation.Vertical,
                                                        string.Format(
                                                            "{0} - {1} Hz",
                                                            _monitorRangeLimitsDescriptor.
                                                                MinimumScanRangeRate[Orientation.Vertical],
                                                            _monitorRangeLimitsDescriptor.
                                                                MaximumScanRangeRate[Orientation.Vertical])
                                                        }
                                                });
            }
        }
        #endregion //Public Properties

        #region Public ReportRow Methods

        public IList<IReportRowVM> GenerateReportRowContent()
        {
            // ScanRange is read twice here. The second read returns the cached dictionary, so both
            // rows come from one build.
            IList<IReportRowVM> contents = new List<IReportRowVM>()
            {
                new TitleIndentedVM(SectionHeader),
                new RowWith2ColumnsIndentedVM(HScanRangeLabel, ScanRange[Orientation.Horizontal]),
                new RowWith2ColumnsIndentedVM(VScanRangeLabel, ScanRange[Orientation.Vertical]),
                new RowWith2ColumnsIndentedVM(MaxPixelClockLabel, MaximumPixelClock),
                new TitleIndentedVM(string.Empty)
            };
            return contents;
        }
        #endregion //Public ReportRow Methods
    }
}
