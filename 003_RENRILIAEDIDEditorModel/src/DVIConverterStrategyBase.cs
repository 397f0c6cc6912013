/*
 * Shared conversion pipeline for DVI targets. It copies the source EDID buffer into a new DTO,
 * removes the CEA block, sets the EDID version to 1.3, switches to digital display parameters,
 * corrects descriptors and zeroes the extension block count. Subclasses supply the range limits
 * and pixel clock limit.
 */
using System;

namespace RENRILIA.EDIDEditor.Model
{
    public abstract class DVIConverterStrategyBase : VideoFormatConverterBase, IVideoFormatConverterStrategy
    {
        protected DVIConverterStrategyBase(Lanterex.EDIDLib.IEDID edid) 
            : base(edid)
        {
        }

        public virtual IEDIDContentDTO Convert(IEDIDContentDTO sourceEDID)
        {
            if(sourceEDID == null)
            {
                throw new EDIDReadWriteException("Object to be converted should never be null");
            }

            // Every later step edits this new DTO, built from the source buffer, rather than the
            // source DTO.
            IEDIDContentDTO destinationDTO = CreateNewDTOInstance(sourceEDID.EDIDBuffer);

            ClearCEABlock(destinationDTO);

            ChangeEDIDVersion(destinationDTO, new Version(1, 3));

            ConvertToDigitalDisplayParameters(sourceEDID, destinationDTO);

            PerformDescriptorCorrection(destinationDTO);

            // Runs after the CEA block is cleared, so the count matches the extension blocks that
            // remain.
            ClearExtensionBlockCount(destinationDTO);

            return destinationDTO;
        }
    }
}
