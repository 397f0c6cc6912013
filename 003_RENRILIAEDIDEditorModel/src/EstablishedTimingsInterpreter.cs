/*
 * Translates the established timing flags of one EDID into readable mode strings and appends them
 * to a content DTO's VESA block. The flag source is fixed at construction, while the target DTO is
 * passed on each call. Interpret is inherited unchanged, so it returns an empty string.
 */
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDEditor.Model
{
    public class EstablishedTimingsInterpreter : EDIDContentInterpreter, IEstablishedTimingsInterpreter
    {
        private readonly IEDIDEstablishedTimings _establishedTimings;

        public EstablishedTimingsInterpreter(IEDIDEstablishedTimings establishedTimings)
        {
            _establishedTimings = establishedTimings;
        }

        #region IEstablishedTimingsInterpreter Members

        public void InterpretSupportedEstablishedTimings(IEDIDContentDTO edidContentDTO)
        {
            // A null DTO simply ends the call, with no strings written and no exception.
            if (edidContentDTO == null)
            {
                return;
            }

            // Each set flag adds one string, in the order checked here, so the list runs from 640
            // x 480 up to 1280 x 1024, with the manufacturer-reserved mode last. Nothing is
            // cleared first, so calling twice on the same DTO appends every string again. Example:
            // if only the 640 x 480 @60 Hz and 1024 x 768 @60 Hz flags are set, the call adds
            // exactly those two strings, in that order.
            if (_establishedTimings.SupportedTimings._640x480_60Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("640 x 480 @60 Hz");
            if (_establishedTimings.SupportedTimings._640x480_67Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("640 x 480 @67 Hz");
            if (_establishedTimings.SupportedTimings._640x480_72Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("640 x 480 @72 Hz");
            if (_establishedTimings.SupportedTimings._640x480_75Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("640 x 480 @75 Hz");

            if (_establishedTimings.SupportedTimings._720x400_70Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("720 x 400 @70 Hz");
            if (_establishedTimings.SupportedTimings._720x400_88Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("720 x 400 @88 Hz");

            if (_establishedTimings.SupportedTimings._800x600_56Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("800 x 600 @56 Hz");
            if (_establishedTimings.SupportedTimings._800x600_60Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("800 x 600 @60 Hz");
            if (_establishedTimings.SupportedTimings._800x600_72Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("800 x 600 @72 Hz");
            if (_establishedTimings.SupportedTimings._800x600_75Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("800 x 600 @75 Hz");

            if (_establishedTimings.SupportedTimings._832x624_75Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("832 x 624 @75 Hz");

            if (_establishedTimings.SupportedTimings._1024x768_60Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("1024 x 768 @60 Hz");
            if (_establishedTimings.SupportedTimings._1024x768_70Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("1024 x 768 @70 Hz");
            if (_establishedTimings.SupportedTimings._1024x768_75Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("1024 x 768 @75 Hz");
            if (_establishedTimings.SupportedTimings._1024x768_87Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("1024 x 768 @87 Hz");

            if (_establishedTimings.SupportedTimings._1280x1024_75Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("1280 x 1024 @75 Hz");

            if (_establishedTimings.ManufacturerReservedTiming._1152x87_75Hz) edidContentDTO.VESABlock.EstablishedTimings.Add("1152 x 870 @75 Hz");
        }

        #endregion
    }
}
