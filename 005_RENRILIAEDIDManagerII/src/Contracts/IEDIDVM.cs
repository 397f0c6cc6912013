/*
 * Core EDID view model contract; IEDIDFileVM and IEDIDTableNodeVM both extend it. It joins the
 * resolution, refresh, timing, audio and video format views with selection, support, menu,
 * manufacturer name, file path, audio, extended and unreadable flags, plus MakeFileName.
 */
using RENRILIA.Infrastructure.Control;
using RENRILIA.Infrastructure.Interfaces;
using RENRILIA.EDIDManager.II.Services;
using System;
using System.ComponentModel;

namespace RENRILIA.EDIDManager.II.Contracts
{
    public interface IEDIDVM : IEDIDResolution, IEDIDRefreshRates, IEDIDTiming, IEDIDAudioFormat, IEDIDVideoFormat,
                               IEquatable<Object>, IViewModel, INotifyPropertyChanged, IDisposable
    {
        IMenuItem Menu { get; set; }
        bool IsSelected { get; set; }
        bool IsSupported { get; set; }
        bool IsLanterex { get; }
        /// <summary>
        /// These repeat VideoFormatRank and AudioFormatRank from the format interfaces, so one
        /// implementing property satisfies both declarations.
        /// </summary>
        int VideoFormatRank { get; }
        int AudioFormatRank { get; }

        string ManufactureName { get; }

        string FilePath { get; }
        bool IsAudioAvailable { get; }

        bool IsExtended { get; }

        bool IsUnreadable { get; }

        #region Methods

        string MakeFileName();

        #endregion


    }
}
