using System;
using RENRILIA.Infrastructure.ViewModels;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Resources;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// ViewModel that wraps the AspectRatioOption model
    /// </summary>
    public class AspectRatioVM : ViewModel, IAspectRatioVM
    {
        /// <summary>
        /// The model
        /// </summary>
        private AspectRatioOption _aspectRatio;

        /// <summary>
        /// Create a new aspect ratio ViewModel wrapping the specified model
        /// </summary>
        /// <param name="aspectRatio">The aspect ratio model</param>
        public AspectRatioVM(AspectRatioOption aspectRatio)
        {
            _aspectRatio = aspectRatio;
        }

        /// <summary>
        /// The model
        /// </summary>
        public AspectRatioOption AspectRatio
        {
            get { return _aspectRatio; }
        }

        /// <summary>
        /// The horizontal value of the aspect ratio
        /// </summary>
        public int HorizontalAspectRatio
        {
            get { return GetAspectRatioValue(Orientation.Horizontal); }
        }

        /// <summary>
        /// The vertical value of the aspect ratio
        /// </summary>
        public int VerticalAspectRatio
        {
            get { return GetAspectRatioValue(Orientation.Vertical); }
        }

        /// <summary>
        /// The aspect ratio as display text (e.g 4:5)
        /// </summary>
        public string DisplayText
        {
            get { return String.Format("{0}:{1}", HorizontalAspectRatio, VerticalAspectRatio); }
        }

        /// <summary>
        /// Gets the numeric value of an aspect ratio
        /// </summary>
        /// <param name="orientation">Horizontal or Vertical orientation</param>
        /// <returns>The value of the requested orientation of the aspect ratio</returns>
        private int GetAspectRatioValue(Orientation orientation)
        {
            switch (_aspectRatio)
            {
                case AspectRatioOption.Option16x10:
                    return orientation == Orientation.Horizontal ? 16 : 10;
                case AspectRatioOption.Option16x9:
                    return orientation == Orientation.Horizontal ? 16 : 9;
                case AspectRatioOption.Option4x3:
                    return orientation == Orientation.Horizontal ? 4 : 3;
                case AspectRatioOption.Option5x4:
                    return orientation == Orientation.Horizontal ? 5 : 4;
                default:
                    return 0;
            }
        }
    }
}
