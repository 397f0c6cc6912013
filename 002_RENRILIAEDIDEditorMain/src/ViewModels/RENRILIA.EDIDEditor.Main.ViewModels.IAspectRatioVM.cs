/*
 * Declares the two-member CVTVersion enum, and an aspect ratio view model that exposes an
 * AspectRatioOption, its integer horizontal and vertical parts, and display text.
 */
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.Interfaces;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{    
    public enum CVTVersion
    {
        One, Two
    }

    public interface IAspectRatioVM : IViewModel
    {
        string DisplayText { get; }
        AspectRatioOption AspectRatio { get; }
        int HorizontalAspectRatio { get; }
        int VerticalAspectRatio { get; }
    }
}
