/*
 * Shared state contract for the EDID manager views. It holds the input and output collections, the
 * available, favorite and output EDID collections, the EDID table, and the current input, output
 * and EDID selections. It declares events for selection changes and for changes to the input and
 * output collections. The library, favorites, inputs box, match-output, output library and manager
 * view models in this document each expose an IEDIDDataRepositoryVM as EDIDData. New input and
 * output lists arrive through the Update methods, while the collections are exposed only as
 * read-only sequences.
 */
using RENRILIA.EDIDManager.II.Contracts.Flags;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Helpers;
using RENRILIA.EDIDManager.II.Services;
using RENRILIA.EDIDManager.II.VMs.Data_Repository;
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Conditions;
using RENRILIA.Infrastructure.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDDataRepositoryVM : IDisposable
    {
        #region Properties
        #region Backing Properties
        /// <summary>
        /// Settable command tied to output selection changes; it sits beside the
        /// OnOutputsSelectionChanged event.
        /// </summary>
        CommandControl OutputSelectionChangedCommand { get; set; }
        #endregion

        #region Events
        event EventHandler OnOutputsSelectionChanged;
        event EventHandler OnEDIDFileSelectionChanged;
        event EventHandler OnInputSelectionChanged;

        /// <summary>
        /// These carry the standard NotifyCollectionChangedEventArgs, so handlers see the action
        /// and the added and removed items of the input or output collection.
        /// </summary>
        event EventHandler<NotifyCollectionChangedEventArgs> OnInputsCollectionChanged;
        event EventHandler<NotifyCollectionChangedEventArgs> OnOutputsCollectionChanged;

        #endregion
        /// <summary>
        /// Uses the same EDIDLibraryFolders type that IEDIDTable and IEDIDTableNodeVM expose as
        /// LibraryScope.
        /// </summary>
        EDIDLibraryFolders LibraryScope { get; }

        #region Members
        CopyPasteHelper CopyPasteHelper { get; }

        #region Conditions
        ConditionDelegate ConnectedCondition { get; }
        #endregion
        #region Cross VMs Communication
        /// <summary>
        /// Selected Input
        /// </summary>
        IEDIDInputVM SelectedInput { get; set; }
        
        /// <summary>
        /// Selected Output
        /// </summary>
        IEDIDOutputVM SelectedOutput { get; set; }

        /// <summary>
        /// Selected outputs
        /// </summary>
        IList<IEDIDOutputVM> SelectedOutputs { get; }
        
        /// <summary>
        /// Selected EDID file
        /// </summary>
        IEDIDVM SelectedEDIDFile { get; set; }
        
        /// <summary>
        /// Selected Available EDID file.
        /// </summary>
        IEDIDVM SelectedAvailableEDIDFile { get; set; }
        
        /// <summary>
        /// Selected Favorite EDID file.
        /// </summary>
        IEDIDVM SelectedFavoriteEDIDFile { get; set; }
        
        /// <summary>
        /// EDID Table
        /// </summary>
        IEDIDTable EDIDTable { get; }
        
        /// <summary>
        /// Collection of output edids
        /// </summary>
        IEnumerable<IEDIDVM> OutputEDIDCollection { get; }
        
        /// <summary>
        /// Available library collection
        /// </summary>
        IEnumerable<IEDIDVM> AvailableEDIDCollection { get; }
        
        /// <summary>
        /// Favorite library collection
        /// </summary>
        IEnumerable<IEDIDVM> FavoriteEDIDCollection { get; }
        /// <summary>
        /// Unlike the EDID collections above, these hold input and output view models rather than
        /// EDIDs.
        /// </summary>
        IEnumerable<IEDIDInputVM> InputCollection { get; }
        IEnumerable<IEDIDOutputVM> OutputCollection { get; }
        #endregion
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// These take no arguments, so they act on the repository's current selected EDID file and
        /// input collection.
        /// </summary>
        void RaiseSelectedEDIDFile();
        void RaiseInputCollection();
        /// <summary>
        /// They take ObservableCollection rather than IEnumerable, so the repository can observe
        /// later changes to the list it is given.
        /// </summary>
        void UpdateInputCollection(ObservableCollection<IEDIDInputVM> inputsCollection);
        void UpdateOutputCollection(ObservableCollection<IEDIDOutputVM> outputsCollection);
        #endregion
    }
}
