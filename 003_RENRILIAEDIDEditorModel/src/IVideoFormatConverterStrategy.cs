namespace RENRILIA.EDIDEditor.Model
{
    /// <summary>
    /// Defines the base contract for strategies that convert a list of color
    /// formats reading those details directly from an EDID, into a list of 
    /// color formats that fits what we need to save back into the EDID.
    /// 
    /// For example, portable comp EDIDs (with reduced blanking) do not accept
    /// CE-A 861 Deep color, so we use this to detect if the Deep color is in
    /// the EDID and produce an EDID description without it.
    /// </summary>
    public interface IVideoFormatConverterStrategy
    {
        IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID);
    }
}
