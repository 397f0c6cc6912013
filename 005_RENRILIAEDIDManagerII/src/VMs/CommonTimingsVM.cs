/*
 * Keeps a list of the display timings that every currently selected output supports, recomputed
 * whenever the repository reports an output selection change. The handler intersects the outputs'
 * timings, turns the matches into view models and sorts them for display, then sets the flags for
 * the empty-result notice and the expander. Choosing an entry asks the library service to search
 * for it and bring it into view. CleanUp detaches the handler and drops the repository and filter
 * references.
 */
using RENRILIA.EDIDManager.II.Comparer;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Filters;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Contracts.Services;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENRILIA.EDIDManager.II.VMs
{
    internal class CommonTimingsVM : ViewModelBase,
        IEDIDCommonTimingsVM
    {
        private IEDIDDataRepositoryVM _edidData;
        private IEDIDFilterVM _edidFilterVM;
        private IEnumerable<IEDIDVM> _commonTimings;
        private IEDIDVM _selectedCommonTiming;
        private bool _IsCommonTimingExpanded;
        private bool _areCommonTimingsNotAvailable;

        public CommandControl OutputSelectionChangedCommand { get; set; }

        public IEnumerable<IEDIDVM> CommonTimings
        {
            get { return _commonTimings; }
            private set
            {
                // Skipping equal assignments avoids raising a change notification when the same
                // sequence instance is set again.
                if (Equals(_commonTimings, value))
                    return;

                _commonTimings = value;
                RaisePropertyChanged(() => CommonTimings);
            }
        }

        public IEDIDVM SelectedCommonTiming
        {
            get { return _selectedCommonTiming; }
            set
            {
                if (Equals(_selectedCommonTiming, value))
                    return;

                _selectedCommonTiming = value;

                // The library search runs before the change notification, using the timing search
                // type, so the EDIDs matching the newly chosen timing are located; assigning null
                // after a selection also reaches this call.
                GetService<IEDIDLibraryService>().TriggerOnSearchAndBringEDIDIntoViewEvent(value, EDIDSearchUpdateEventArgs.SearchType.Timings);

                RaisePropertyChanged(() => SelectedCommonTiming);
            }
        }

        public bool IsCommonTimingExpanded
        {
            get { return _IsCommonTimingExpanded; }
            set
            {
                if (Equals(_IsCommonTimingExpanded, value))
                    return;

                _IsCommonTimingExpanded = value;
                RaisePropertyChanged(() => IsCommonTimingExpanded);
            }
        }

        public bool AreCommonTimingsNotAvailable
        {
            get { return _areCommonTimingsNotAvailable; }
            private set
            {
                if (Equals(_areCommonTimingsNotAvailable, value))
                    return;

                _areCommonTimingsNotAvailable = value;
                RaisePropertyChanged(() => AreCommonTimingsNotAvailable);
            }
        }

        #region ctor
        public CommonTimingsVM(IEDIDDataRepositoryVM edidData, IEDIDFilterVM edidFilterVM)
        {
            _edidData = edidData;
            _edidFilterVM = edidFilterVM;

            InitializeEvents();
        }
        #endregion

        #region initialization
        private void InitializeEvents()
        {
            // This subscription is the only thing that triggers a recalculation; it stays attached
            // until CleanUp.
            _edidData.OnOutputsSelectionChanged += _edidData_OnOutputsSelectionChanged;
        }
        #endregion

        #region event handling

        private void _edidData_OnOutputsSelectionChanged(object sender, EventArgs e)
        {
            EvaluateCommonTimings();
        }
        #endregion

        #region private/protected/internal methods

        private void EvaluateCommonTimings()
        {
            var selectedOutputs = _edidData.SelectedOutputs;

            // Resetting first means an empty selection ends with an empty list rather than keeping
            // the previous result.
            CommonTimings = Enumerable.Empty<IEDIDVM>();

            if (selectedOutputs.Count > 0)
            {
                // The first output's timings seed the intersection; the loop then intersects with
                // every output, the first included, so with one output the result is just its
                // distinct timings.
                IEnumerable<IEDIDTiming> commonTimings = selectedOutputs.FirstOrDefault()?.EDIDContent.EDIDParameter.EDID.EDIDFile.AllTimings;

                foreach (IEDIDOutputVM output in selectedOutputs)
                {
                    // Only timings the comparer finds equal in all outputs survive, e.g. A
                    // {1920x1080@60, 1280x720@60} and B {1280x720@60, 640x480@60} leave
                    // {1280x720@60}.
                    commonTimings = commonTimings.Intersect(output.EDIDContent.EDIDParameter.EDID.EDIDFile.AllTimings,
                        new EDIDTimingEqualityComparer());
                }

                // Materializing here runs the helper once per timing; entries it returns as null
                // are dropped below.
                IList<IEDIDVM> edidCommonTimings = commonTimings.Select(EDIDCommonTimingHelper.CreateEdidForCommonTiming).ToList();

                // Order: HDTV resolutions first (false sorts before true), then wider and taller
                // first, progressive before interlaced, higher first refresh rate, then higher
                // audio and video ranks. The result is a deferred query over the list, so it is
                // re-sorted each time it is enumerated.
                CommonTimings = edidCommonTimings.Where(commonTimingEdid => commonTimingEdid != null).OrderBy(commonTimingEdid => !commonTimingEdid.IsHDTVResolution)
                    .ThenByDescending(commonTimingEdid => commonTimingEdid.HorizontalResolution)
                        .ThenByDescending(commonTimingEdid => commonTimingEdid.VerticalResolution)
                            .ThenBy(commonTimingEdid => commonTimingEdid.IsInterlaced)
                                .ThenByDescending(commonTimingEdid => commonTimingEdid.RefreshRates.First())
                                    .ThenByDescending(commonTimingEdid => commonTimingEdid.AudioFormatRank)
                                        .ThenByDescending(commonTimingEdid => commonTimingEdid.VideoFormatRank);
            }

            // The notice shows only when two or more outputs share no timing; with a single output
            // an empty list is not flagged.
            AreCommonTimingsNotAvailable = selectedOutputs.Count > 1 && !CommonTimings.Any();
            // The expander opens for a multi-output selection and closes for zero or one output.
            IsCommonTimingExpanded = selectedOutputs.Count > 1;
        }
        #endregion

        protected override void CleanUp()
        {
            // Unsubscribing before the references are cleared stops the repository from keeping
            // this instance alive or calling into it.
            _edidData.OnOutputsSelectionChanged -= _edidData_OnOutputsSelectionChanged;

            base.CleanUp();

            _edidFilterVM = null;
            _edidData = null;
        }
    }
}
