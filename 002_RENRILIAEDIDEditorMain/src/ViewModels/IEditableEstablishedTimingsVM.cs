/*
 * Contract for editing established timings: an observable collection of selectable timing items
 * and a settable flag controlling whether uncommon timings are visible, with dirty tracking from
 * IDirtyable.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.ObjectModel;
    using RENRILIA.Infrastructure.Interfaces;

    public interface IEditableEstablishedTimingsVM : IViewModel, IDirtyable
    {
        #region Properties
        
        ObservableCollection<ISelectableEstablishedTimingVM> SelectableEstablishedTimings { get; }
        
        bool IsUncommonTimingsVisible { get; set; }

        #endregion Properties
    }
}
