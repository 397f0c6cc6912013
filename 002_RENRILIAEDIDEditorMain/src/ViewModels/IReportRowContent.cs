namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;
    using Infrastructure.Interfaces;

    /// <summary>
    /// Provides contract for view models that require the ability to provide the necessary data to create a 
    /// <see cref="IReportRowVM"/> object.
    /// </summary>
    public interface IReportRowContent
    {
        /// <summary>
        /// Method contract to implement the generation of the <see cref="IList{IReportRowVM}"/> with the relevant data.
        /// </summary>
        /// <returns>A list of <see cref="IReportRowVM"/>.</returns>
        IList<IReportRowVM> GenerateReportRowContent();
    }
}
