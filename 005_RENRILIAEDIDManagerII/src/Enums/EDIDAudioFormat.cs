/*
 * Audio formats: NA is 0, None is 1, and the later members are 2 to 4.
 */
namespace RENRILIA.EDIDManager.II.Enums
{
    public enum EDIDAudioFormat
    {
        NA = 0,
        None = 1,
        LPCM_2Ch,
        S_PDIF,
        Multi_Ch,
    }
}
