/*
 * Builds the fixed list of seventeen established timings for the editor. Each entry is a
 * selectable view model, marked supported when the given list holds its exact label text. The list
 * is created on the first read of SelectableEstablishedTimings, and each entry is passed both to
 * the inherited Add and to the returned collection. A visibility flag and a header text are
 * exposed for the view, and the header text comes from a resource lookup on every read.
 */
#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Lanterex.Windows.Resources.Properties;

using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;

#endregion

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public class EditableEstablishedTimingsVM : DirtyableObserverVM, IEditableEstablishedTimingsVM
    {
        #region Fields

        private readonly IList<string> _supportedEstablishedTimings;
        private ObservableCollection<ISelectableEstablishedTimingVM> _establishedTimings;
        private bool _isUncommonTimingsVisible;

        #endregion

        #region Constructors

        public EditableEstablishedTimingsVM(IList<string> supportedEstablishedTimings)
        {
            // Only the reference is stored and nothing is built yet. A null list therefore only
            // surfaces on the first read of SelectableEstablishedTimings, when Contains is called
            // on it.
            _supportedEstablishedTimings = supportedEstablishedTimings;
        }

        #endregion

        #region Properties

        public ObservableCollection<ISelectableEstablishedTimingVM> SelectableEstablishedTimings
        {
            // Built once, so the initial supported flag passed to each entry reflects the list's
            // contents at that first read.
            get { return _establishedTimings ?? (_establishedTimings = InitializeSelectableEstablishedTimings()); }
        }

        public bool IsUncommonTimingsVisible
        {
            get { return _isUncommonTimingsVisible; }
            set
            {
                // Raises PropertyChanged on every assignment, even with the same value.
                _isUncommonTimingsVisible = value;
                RaisePropertyChanged(() => IsUncommonTimingsVisible);
            }
        }
        
        public string HeaderText
        {
            // Looked up through ResourceManagerService on each access, a different resource source
            // from the ResourceLocator used by the other view models here.
            get { return ResourceManagerService.Instance.GetResourceString("Fixed_ShowUncommonTimings"); }
            // The assigned value is discarded. Any assignment only raises PropertyChanged so that
            // bindings re-read the getter.
            set { RaisePropertyChanged(() => HeaderText); }
        }

        #endregion

        #region Methods

        private ObservableCollection<ISelectableEstablishedTimingVM> InitializeSelectableEstablishedTimings()
        {
            var establishedTimings = new ObservableCollection<ISelectableEstablishedTimingVM>();

            // Contains uses the list's own equality, so with an ordinary list of strings the label
            // must match exactly, spacing included. The fourth argument is the entry's position,
            // from 0 to 16 in order, and the last argument is false for the first three entries
            // only.
            var establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "640 x 480 @60 Hz", _supportedEstablishedTimings.Contains("640 x 480 @60 Hz"), 0, false);
            // Each entry goes to the inherited Add before it joins the returned collection. Every
            // constructor also receives the same _supportedEstablishedTimings reference.
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "800 x 600 @60 Hz", _supportedEstablishedTimings.Contains("800 x 600 @60 Hz"), 1, false);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "1024 x 768 @60 Hz", _supportedEstablishedTimings.Contains("1024 x 768 @60 Hz"), 2, false);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            // From here on the final argument is true, and the positions continue without gaps.
            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "640 x 480 @67 Hz", _supportedEstablishedTimings.Contains("640 x 480 @67 Hz"), 3, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "640 x 480 @72 Hz", _supportedEstablishedTimings.Contains("640 x 480 @72 Hz"), 4, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "640 x 480 @75 Hz", _supportedEstablishedTimings.Contains("640 x 480 @75 Hz"), 5, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "720 x 400 @70 Hz", _supportedEstablishedTimings.Contains("720 x 400 @70 Hz"), 6, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "720 x 400 @88 Hz", _supportedEstablishedTimings.Contains("720 x 400 @88 Hz"), 7, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "800 x 600 @56 Hz", _supportedEstablishedTimings.Contains("800 x 600 @56 Hz"), 8, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "800 x 600 @72 Hz", _supportedEstablishedTimings.Contains("800 x 600 @72 Hz"), 9, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "800 x 600 @75 Hz", _supportedEstablishedTimings.Contains("800 x 600 @75 Hz"), 10, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "832 x 624 @75 Hz", _supportedEstablishedTimings.Contains("832 x 624 @75 Hz"), 11, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "1024 x 768 @70 Hz", _supportedEstablishedTimings.Contains("1024 x 768 @70 Hz"), 12, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "1024 x 768 @75 Hz", _supportedEstablishedTimings.Contains("1024 x 768 @75 Hz"), 13, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "1024 x 768 @87 Hz", _supportedEstablishedTimings.Contains("1024 x 768 @87 Hz"), 14, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "1152 x 870 @75 Hz", _supportedEstablishedTimings.Contains("1152 x 870 @75 Hz"), 15, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            // Position 16 is the last, giving seventeen entries in all.
            establishedTimingVM = new SelectableEstablishedTimingVM(_supportedEstablishedTimings, "1280 x 1024 @75 Hz", _supportedEstablishedTimings.Contains("1280 x 1024 @75 Hz"), 16, true);
            Add(establishedTimingVM);
            establishedTimings.Add(establishedTimingVM);

            return establishedTimings;
        }

        #endregion
    }
}
