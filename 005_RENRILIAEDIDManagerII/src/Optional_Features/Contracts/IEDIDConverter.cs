using RENRILIA.EDIDManager.II.Contracts;

namespace RENRILIA.EDIDManager.II.Optional_Features.Contracts
{
    public interface IEDIDConverter
    {
        /// <summary>
        /// Implement the logic needed to convert the binary contents of the passed in EDID.
        /// </summary>
        /// <param name="edid">The target EDID for conversion.</param>
        /// <returns>The new converted binary array or NULL if it should not be updated.</returns>
        byte[] Convert(IEDIDFileVM edid);
    }
}
