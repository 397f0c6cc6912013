/*
 * EDID parameter of an input or output. It has the slot selection as an integer parameter, the
 * EDID table node, a settable validator and owner, and an event for EDID value changes.
 */
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts.IO
{
    public interface IEDIDParameterVM : IViewModel, INotifyPropertyChanged, IDisposable
    {
        event EventHandler OnEDIDValueChanged;

        /// <summary>
        /// Slot.
        /// </summary>
        IntParameterVM EDIDSelection { get; }

        /// <summary>
        /// EDID.
        /// </summary>
        IEDIDTableNodeVM EDID { get; }

        /// <summary>
        /// IEDIDValidator
        /// </summary>
        Validation.IEDIDValidator Validator { get; set; }

        object Owner { get; set; }
    }

    /// <summary>
    /// IEDIDParent declares only the Owner property that IEDIDParameterVM also has.
    /// </summary>
    public interface IEDIDParent
    {
        object Owner { get; set; }
    }
}
