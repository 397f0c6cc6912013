/*
 * Lists refresh rates from highest to lowest; implicit values start at zero with Rate240Hz, and NA
 * comes last.
 */
namespace RENRILIA.EDIDManager.II.Classes
{
    public enum EDIDMgrRefreshRate
    {
        Rate240Hz,
        Rate200Hz,
        Rate120Hz,
        Rate100Hz,
        Rate60Hz,
        Rate50Hz,
        Rate48Hz,
        Rate30Hz,
        Rate25Hz,
        Rate24Hz,
        NA,
    }
}
