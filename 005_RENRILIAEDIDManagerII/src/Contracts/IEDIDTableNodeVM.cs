/*
 * One EDID table entry. It has the same EDID views as a file, plus enum forms of audio, video,
 * refresh rate and resolution, the raw data as a binary parameter, and a settable backing file. It
 * also tracks whether the entry is in the library and whether it is saved. SaveEDID reports
 * completion through a callback, and UpdateIsEDIDInLibraryAsync refreshes the library-membership
 * flag.
 */
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.Infrastructure.ViewModels.ParametersVM;
using RENRILIA.EDIDManager.II.Enums;
using RENRILIA.EDIDManager.II.Services;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDTableNodeVM : IEDIDVM, IEDIDResolution, IEDIDRefreshRates, IEDIDTiming, IEDIDAudioFormat,
                                        IEDIDVideoFormat, IEquatable<Object>, IViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        EDIDAudioFormat AudioFormatEnum { get; }
        EDIDVideoFormat VideoFormatEnum { get; }

        Enum RefreshRateEnum { get; }
        Enum ResolutionEnum { get; }
        BinaryParameterVM EDIDData { get; }

        IEDIDFileVM EDIDFile { get; set; }

        bool IsReadFromFileOnly { get; }

        EDIDLibraryFolders LibraryScope { get; }

        bool IsEDIDInLibrary { get; }

        bool IsSaved { get; }

        bool IsSaveEdidOperationInProgress { get; }
        #endregion

        #region Methods
        /// <summary>
        /// The callback receives a bool and an IEDIDFileVM when the save finishes.
        /// </summary>
        void SaveEDID(Action<bool, IEDIDFileVM> saveCompletedAction);
        void UpdateIsEDIDInLibraryAsync();
        void ForceExport();
        #endregion
    }
}
