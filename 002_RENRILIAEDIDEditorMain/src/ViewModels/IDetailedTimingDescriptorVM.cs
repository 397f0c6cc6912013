/*
 * Declares the timing values for one axis as editable parameters: active time, blanking, sync
 * offset and width, border, frequency, polarity and image size. Each value is wrapped in
 * ParameterWrapperVM, and the view model is dirtyable. IPreferredDetailedTimingVM holds one
 * instance for each Orientation key.
 */
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface IDetailedTimingDescriptorVM : IViewModel, IDirtyable
    {
        ParameterWrapperVM<string> ActiveTime { get; }
        ParameterWrapperVM<string> BlankingTime { get; }
        ParameterWrapperVM<string> SyncOffset { get; }
        ParameterWrapperVM<string> SyncPulseWidth { get; }
        ParameterWrapperVM<string> Border { get; }
        ParameterWrapperVM<string> Frequency { get; }
        ParameterWrapperVM<Polarity> Polarity { get; }
        ParameterWrapperVM<string> ImageSize { get; }
    }
}
