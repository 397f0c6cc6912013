/*
 * Defines a disposable view model that raises property-change notifications and holds settable
 * supported video formats.
 */
using System;
using System.ComponentModel;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;

namespace RENRILIA.EDIDManager.II.VMs.IO
{
    public interface IConnectorVM : IViewModel, INotifyPropertyChanged, IDisposable
    {
        EDIDVideoFormat[] SupportedVideoFormats { get; set; }
        
        /// <summary>
        /// Only a getter is declared, so callers cannot swap the parameter object.
        /// </summary>
        ParameterVM<string> Name{ get;}
    }
}
