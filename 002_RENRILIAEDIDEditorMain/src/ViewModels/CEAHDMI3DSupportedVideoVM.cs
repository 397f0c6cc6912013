/*
 * Presents one HDMI 3D supported-video entry. It exposes a lazily created view model for its short
 * video descriptor and one slash-separated string of the 3D structures it supports. That string
 * merges the entry's own structure list with an optional extra list passed to the second
 * constructor, and skips any structure whose text is already present.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.ViewModels;

    /// <summary>
    /// Represents the content of an HDMI 3D Supported Video Descriptor.
    /// </summary>
    internal class CEAHDMI3DSupportedVideoVM : ViewModel, ICEAHDMI3DSupportedVideoVM
    {
        #region Fields
        private readonly ICEAHDMI3DSupportedVideo _hdmi3DSupportedVideo;
        private readonly IList<Structure3D> _additionalSupported3DStructure;
        private ICEAShortVideoDescriptorVM _shortVideoDescriptorVM;
        #endregion

        #region Constructors
        public CEAHDMI3DSupportedVideoVM(ICEAHDMI3DSupportedVideo hdmi3DSupportedVideo)
        {
            _hdmi3DSupportedVideo = hdmi3DSupportedVideo;
        }

        /// <summary>
        /// The single-argument constructor leaves _additionalSupported3DStructure null, which the
        /// Supported3DStructure getter checks before using it.
        /// </summary>
        public CEAHDMI3DSupportedVideoVM(ICEAHDMI3DSupportedVideo hdmi3DSupportedVideo, IList<Structure3D> additionalSupported3DStructure)
        {
            _hdmi3DSupportedVideo = hdmi3DSupportedVideo;
            _additionalSupported3DStructure = additionalSupported3DStructure;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the viewmodel of the Short video descriptor (SVD).
        /// </summary>
        public ICEAShortVideoDescriptorVM ShortVideoDescriptorVM
        {
            get
            {
                // The SVD view model is created on first access from the entry's VideoDescriptor
                // and reused afterwards.
                return _shortVideoDescriptorVM
                       ?? (_shortVideoDescriptorVM = new CEAShortVideoDescriptorVM(_hdmi3DSupportedVideo.VideoDescriptor));
            }
        }

        /// <summary>
        /// Gets the list of supported 3D Structures.
        /// </summary>
        public string Supported3DStructure
        {
            get
            {
                // Primary structures are appended first and the additional ones after; for
                // example, [FramePacking, TopAndBottom] plus [TopAndBottom, SideBySideHalf] gives
                // "Frame Packing/Top-and-Bottom/Side-by-Side (Half)".
                var display = new StringBuilder();
                AppendSupported3DStructures(display, _hdmi3DSupportedVideo.Supported3DStructure);

                if (_additionalSupported3DStructure != null && _additionalSupported3DStructure.Count > 0)
                {
                    AppendSupported3DStructures(display, _additionalSupported3DStructure);
                }
                
                return display.ToString();
            }
        }

        /// <summary>
        /// Appends the display text of each structure to the shared builder, separating entries
        /// with "/" and skipping text the builder already contains.
        /// </summary>
        private static void AppendSupported3DStructures(StringBuilder supportedStructures, IList<Structure3D> structuresToAppend)
        {
            foreach (var supportedStructure in structuresToAppend)
            {
                var textToAdd = Get3DStructureDisplayText(supportedStructure);

                // Deduplication is a case-sensitive substring test on the text built so far.
                // Because every string contains string.Empty, an unmapped structure whose text is
                // empty is never appended.
                if (!supportedStructures.ToString().Contains(textToAdd))
                {
                    if (supportedStructures.Length > 0)
                    {
                        supportedStructures.Append(string.Format(@"/{0}", textToAdd));
                    }
                    else
                    {
                        supportedStructures.Append(textToAdd);
                    }
                }
            }
        }

        private static string Get3DStructureDisplayText(Structure3D structure)
        {
            switch (structure)
            {
                case Structure3D.FieldAlternative:
                    return @"Field Alternative";
                case Structure3D.FramePacking:
                    return @"Frame Packing";
                case Structure3D.LDepth:
                    return @"L + Depth";
                case Structure3D.LDepthGraphics:
                    return @"L + depth + graphics + graphics-depth";
                case Structure3D.LineAlternative:
                    return @"Line Alternative";
                case Structure3D.SideBySideFull:
                    return @"Side-by-Side (Full)";
                case Structure3D.SideBySideHalf:
                    return @"Side-by-Side (Half)";
                case Structure3D.TopAndBottom:
                    return @"Top-and-Bottom";
                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
