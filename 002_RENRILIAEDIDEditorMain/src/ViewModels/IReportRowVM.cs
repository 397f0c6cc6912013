namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// A row of the EDID report; the row's interface tells the view and the PDF which layout it takes.
    /// </summary>
    public interface IReportRowVM
    {
    }
}
