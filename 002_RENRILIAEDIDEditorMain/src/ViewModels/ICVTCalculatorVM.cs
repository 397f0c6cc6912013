/*
 * Contract for a timing calculator view model: a view sets the version, the region flags, the
 * blanking mode and the three input values, then calls Calculate; CalculationNotice is a settable
 * text slot for messages.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using RENRILIA.Infrastructure.Interfaces;

    public interface ICVTCalculatorVM : IViewModel
    {
        #region Properties

        CVTVersion SelectedCvtCalculatorVersion { get; set; }

        bool VersionOneRegion { get; set; }

        bool VersionTwoRegion { get; set; }

        bool ReducedBlanking { get; set; }

        float InputRefreshRate { get; set; }
        
        float InputVActive { get; set; }
        
        float InputHActive { get; set; }

        string CalculationNotice { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Takes no arguments and returns nothing, so every input must be set through the
        /// properties first and any result is read back from the implementing object.
        /// </summary>
        void Calculate();

        #endregion Methods
    }
}
