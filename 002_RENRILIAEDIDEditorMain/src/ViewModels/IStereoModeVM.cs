/*
 * Pairs a StereoMode value with its display text, so option lists can bind to the label while
 * keeping the value.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.EDIDEditor.Model;
    using RENRILIA.Infrastructure.Interfaces;

    public interface IStereoModeVM : IViewModel
    {
        #region Properties

        StereoMode StereoMode { get; }

        string StereoModeDisplayText { get; }

        #endregion Properties
    }
}
