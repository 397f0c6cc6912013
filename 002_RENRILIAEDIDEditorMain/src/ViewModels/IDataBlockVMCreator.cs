/*
 * Produces a list of report row contents; the method takes no arguments, so its input must come
 * from data held by the implementing object.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    using System.Collections.Generic;

    public interface IDataBlockVMCreator
    {
        IList<IReportRowContent> CreateDataBlockVMs();
    }
}
