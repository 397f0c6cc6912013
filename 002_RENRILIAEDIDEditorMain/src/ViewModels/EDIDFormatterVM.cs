/*
 * Holds the view models and presenters of the EDID formatter for one EDID content object and
 * creates each of them lazily on first access. Creating EDIDContentEditor reads
 * VideoFormatSelectionPresenter, which in turn creates VideoFormatEditor. As a result, the
 * selection presenter and the content editor share the same video format editor instance. CleanUp
 * disposes the two editors.
 */
using RENRILIA.EDIDEditor.Main.Presenters;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Presenters;
using RENRILIA.Infrastructure.Resources;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    internal class EDIDFormatterVM : RENRILIA.Infrastructure.ViewModels.ViewModel, IEDIDFormatterVM
    {
        private readonly IEDIDContentDTO _edidContentDTO;
        private IVideoFormatEditorVM _videoFormatEditor;
        private IEDIDContentEditorVM _edidContentEditor;
        private IPresenter _videoFormatSelectionPresenter;
        private IPresenter _edidEditorTabPresenter;

        public EDIDFormatterVM(IEDIDContentDTO edidContentDTO) :
            base(ResourceLocatorDefault.Instance)
        {
            this._edidContentDTO = edidContentDTO;
        }

        public IVideoFormatEditorVM VideoFormatEditor
        {
            get { return this._videoFormatEditor ?? (this._videoFormatEditor = new VideoFormatEditorVM(this._edidContentDTO)); }
        }

        public IEDIDContentEditorVM EDIDContentEditor
        {
            get { return this._edidContentEditor ?? (this._edidContentEditor = new EDIDContentEditorVM(this._edidContentDTO, this.VideoFormatSelectionPresenter)); }
        }

        protected override void CleanUp()
        {
            // Goes through the properties, so an editor not yet created is created here only to be
            // disposed. The content editor is disposed before the video format editor its
            // presenter uses.
            this.EDIDContentEditor.Dispose();
            this.VideoFormatEditor.Dispose();
        }

        public IPresenter VideoFormatSelectionPresenter
        {
            get
            {
                return this._videoFormatSelectionPresenter ?? (this._videoFormatSelectionPresenter =
                    new VideoFormatSelectionPresenter { ViewModel = this.VideoFormatEditor });
            }
        }

        public IPresenter EDIDEditorTabPresenter
        {
            get
            {
                // The first read of this property can create the content editor, the selection
                // presenter and the video format editor in turn.
                return this._edidEditorTabPresenter ?? (this._edidEditorTabPresenter =
                    new EDIDEditorTabPresenter { ViewModel = this.EDIDContentEditor });
            }
        }
    }
}
