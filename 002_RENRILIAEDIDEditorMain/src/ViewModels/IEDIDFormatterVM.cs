/*
 * Top-level formatter view model that pairs a video format editor with an EDID content editor,
 * each reachable through a read-only property.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface IEDIDFormatterVM : IViewModel
    {
        #region Properties

        IVideoFormatEditorVM VideoFormatEditor { get; }

        IEDIDContentEditorVM EDIDContentEditor { get; }

        #endregion Properties
    }
}
