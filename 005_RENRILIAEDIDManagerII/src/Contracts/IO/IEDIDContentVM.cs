/*
 * Content of one input or output. It has a name parameter, connector, EDID parameter, flags, menu,
 * save command and an owner reference. It also has an observable list of sub-inputs, paired with
 * the OnSubInputsCollectionChanged event.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.EDIDManager.II.VMs.IO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts.IO
{
    public interface IEDIDContentVM : IViewModel, INotifyPropertyChanged, IDisposable
    {
        event EventHandler<NotifyCollectionChangedEventArgs> OnSubInputsCollectionChanged;

        CommandControl SaveEDID { get; set; }

        #region Members
        /// <summary>
        /// Owner is typed object, so callers must cast it before use.
        /// </summary>
        object Owner { get; }
        StringParameterVM Name { get; set; }
        IConnectorVM Connector { get; }
        IEDIDParameterVM EDIDParameter { get; }
        Flags.IEDIDFlags Flags { get; }
        IMenuItem EDIDMenu { get; set; }
        #endregion

        #region Collections
        ObservableCollection<IEDIDInputVM> SubInputs { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Both overloads take the new connector; one pairs it with an explicit list of unsupported
        /// timings, the other with an IEDIDValidator.
        /// </summary>
        void UpdateConnector(IConnectorVM connector, IList<IEDIDTiming> unsupportedTimings);
        void UpdateConnector(IConnectorVM connector, Validation.IEDIDValidator validator);
        #endregion
    }
}
