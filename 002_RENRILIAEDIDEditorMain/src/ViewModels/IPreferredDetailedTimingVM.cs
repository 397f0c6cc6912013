/*
 * Declares the preferred detailed timing descriptor: read-only resolution and refresh text,
 * editable pixel clock and interlace parameters, and one IDetailedTimingDescriptorVM for each
 * Orientation key.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using Infrastructure.Interfaces;
    using Infrastructure.ViewModels.ParametersVM;
    using RENRILIA.EDIDEditor.Model;

    public interface IPreferredDetailedTimingVM : IDescriptorVM, IDirtyable
    {
        string Resolution { get; }
        ParameterWrapperVM<string> PixelClock { get; }
        string RefreshMode { get; }
        IDictionary<Orientation, IDetailedTimingDescriptorVM> DetailedTimingDescriptors { get; }
        ParameterWrapperVM<bool> IsInterlaced { get; }
        /// <summary>
        /// A float limit for the pixel clock, kept apart from the wrapped PixelClock string.
        /// </summary>
        float MaxSupportedPixelClock { get; }
    }
}
