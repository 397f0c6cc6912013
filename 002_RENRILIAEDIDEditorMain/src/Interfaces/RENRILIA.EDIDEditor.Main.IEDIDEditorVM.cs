/*
 * Declares the main editor view-model contract, which joins view-model behaviour and file opening
 * with an opened-file event, a welcome-window call and an editor-enabled flag.
 */
namespace RENRILIA.EDIDEditor.Main.Interfaces
{
    using System;
    using RENRILIA.Infrastructure.Interfaces;
    using ViewModels;

    #region IEDIDEditorVM

    public interface IEDIDEditorVM : IViewModel, IOpenEDIDFileService
    {
        event EventHandler<EDIDFileActionEventArgs> EDIDFileOpened;

        void ShowWelcomeWindow();

        bool IsEDIDEditorEnabled { get; set; }
    }

    #endregion
}
