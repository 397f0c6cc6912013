/*
 * Unlike its neighbours, every member here has a setter and the interface derives from no other
 * interface.
 */
namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    public interface ICEADisplaySupportVM
    {
        string Underscan { get; set; }
        string YCbCr444 { get; set; }
        string YCbCr422 { get; set; }
        string YCbCr420 { get; set; }
        int TotalNumberOfNativeFormats { get; set; }

    }
}
