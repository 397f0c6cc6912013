/*
 * Contract for the video format tab: a dictionary of selectable formats with their display text,
 * the selected pair and its description, apply and discard commands, an IsDirty flag, and a
 * VideoFormatChanged event carrying VideoFormatEventArgs.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System;
    using System.Collections.Generic;

    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Control;
    using RENRILIA.Infrastructure.Interfaces;

    public interface IVideoFormatEditorVM : IEdidEditorTabsCommon, IViewModel
    {
        #region Events

        event EventHandler<VideoFormatEventArgs> VideoFormatChanged;

        #endregion Events

        #region Properties

        IDictionary<DetailedVideoFormat, string> VideoFormatSelections { get; }

        /// <summary>
        /// Settable as a whole KeyValuePair, so a binding assigns an entry from
        /// VideoFormatSelections rather than a format alone.
        /// </summary>
        KeyValuePair<DetailedVideoFormat, string> SelectedVideoFormat { get; set; }

        string SelectedVideoFormatDescription { get; }

        CommandControl ApplyChangesCommand { get; }

        CommandControl DiscardChangesCommand { get; }

        bool IsDirty { get; }
        #endregion Properties
    }
}
