/*
 * Converts each room-configuration data block from the EDID library into the model's
 * RoomConfigurationDataBlock and appends it to the CEA block of a shared content DTO. Every
 * library Yes/No flag is mapped to the matching model enum, where only Yes gives Yes and any other
 * value gives No. Room size is copied only when the SLD flag is set, and display position only
 * when both SLD and Display are set. A null array leaves the DTO unchanged, and blocks are
 * appended rather than replaced, so each Build adds one model block per source block.
 */
using System;
using Lanterex.EDIDLib;
namespace RENRILIA.EDIDEditor.Model
{
    class RoomConfigurationDataBlockBuilder : IEDIDContentDTOBuilder
    {
        private readonly Lanterex.EDIDLib.IRoomConfigurationDataBlock[] _roomConfigurationDataBlock;
        private readonly IEDIDContentDTO _edidContentDTO;

        public RoomConfigurationDataBlockBuilder(IEDIDContentDTO edidContentDTO, Lanterex.EDIDLib.IRoomConfigurationDataBlock[] roomConfigurationDataBlock)
        {
            _edidContentDTO = edidContentDTO;
            _roomConfigurationDataBlock = roomConfigurationDataBlock;
        }

        public IEDIDContentDTO Build()
        {
            // A null array means there is nothing to convert; an empty array also returns the DTO
            // as it was.
            if (_roomConfigurationDataBlock == null)
            {
                return _edidContentDTO;
            }

            foreach (Lanterex.EDIDLib.IRoomConfigurationDataBlock dataBlock in _roomConfigurationDataBlock)
            {
                var roomConfigDataBlock = new Model.RoomConfigurationDataBlock();
                
                // The tag codes are stored as plain integers rather than as library enums.
                roomConfigDataBlock.BlockTypeTag = (Int32)dataBlock.CEADataBlockTagCode;
                roomConfigDataBlock.ExtendedTag = (Int32)dataBlock.ExtendedTagCode;
                roomConfigDataBlock.PayloadLength = dataBlock.PayloadLength;
                roomConfigDataBlock.SpeakerCount = dataBlock.SpeakerCount;
                // These three flags are mapped before the coordinates because SLD and Display
                // decide which coordinate fields are read next.
                roomConfigDataBlock.SLD = dataBlock.SLD == Lanterex.EDIDLib.SLD.Yes ? SLD.Yes : SLD.No;
                roomConfigDataBlock.Speaker = dataBlock.Speaker == Lanterex.EDIDLib.Speaker.Yes ? Speaker.Yes : Speaker.No;
                roomConfigDataBlock.Display = dataBlock.Display == Lanterex.EDIDLib.Display.Yes ? Display.Yes : Display.No;
                // Tested on the model value just set, so an SLD that is anything but Yes leaves
                // Xmax, Ymax and Zmax at the new block's defaults.
                if (roomConfigDataBlock.SLD == Model.SLD.Yes)
                {
                    roomConfigDataBlock.Xmax = dataBlock.Xmax;
                    roomConfigDataBlock.Ymax = dataBlock.Ymax;
                    roomConfigDataBlock.Zmax = dataBlock.Zmax;
                    // Display coordinates need both flags: with SLD set to No the display position
                    // is skipped even when Display is Yes.
                    if (roomConfigDataBlock.Display == Display.Yes)
                    {
                        roomConfigDataBlock.DisplayX = dataBlock.DisplayX;
                        roomConfigDataBlock.DisplayY = dataBlock.DisplayY;
                        roomConfigDataBlock.DisplayZ = dataBlock.DisplayZ;
                    }
                }
                // Each speaker-presence flag below follows the same rule: the library's Yes maps
                // to the model's Yes and every other value maps to No.
                roomConfigDataBlock.FL_FR = dataBlock.FL_FR == FL_FR_3D.Yes ? FL_FR.Yes : FL_FR.No;
                roomConfigDataBlock.LFE1 = dataBlock.LFE1 == LFE1_3D.Yes ? LFE1.Yes : LFE1.No;
                roomConfigDataBlock.FC = dataBlock.FC == FC_3D.Yes ? FC.Yes : FC.No;
                roomConfigDataBlock.BL_BR = dataBlock.BL_BR == BL_BR_3D.Yes ? BL_BR.Yes : BL_BR.No;
                roomConfigDataBlock.BC = dataBlock.BC == BC_3D.Yes ? BC.Yes : BC.No;
                roomConfigDataBlock.FLC_FRC = dataBlock.FLC_FRC == FLC_FRC_3D.Yes ? FLC_FRC.Yes : FLC_FRC.No;
                roomConfigDataBlock.RLC_RRC = dataBlock.RLC_RRC == Lanterex.EDIDLib.RLC_RRC.Yes ? RLC_RRC.Yes : RLC_RRC.No;
                roomConfigDataBlock.FLW_FRW = dataBlock.FLW_FRW == Lanterex.EDIDLib.FLW_FRW.Yes ? Model.FLW_FRW.Yes : Model.FLW_FRW.No;
                roomConfigDataBlock.TpFL_TpFR = dataBlock.TpFL_TpFR == TpFL_TpFR_3D.Yes ? TpFL_TpFR.Yes : TpFL_TpFR.No;
                roomConfigDataBlock.TpC = dataBlock.TpC == TpC_3D.Yes ? TpC.Yes : TpC.No;
                roomConfigDataBlock.TpFC = dataBlock.TpFC == TpFC_3D.Yes ? TpFC.Yes : TpFC.No;
                roomConfigDataBlock.LS_RS = dataBlock.LS_RS == LS_RS_3D.Yes ? LS_RS.Yes : LS_RS.No;
                roomConfigDataBlock.LFE2 = dataBlock.LFE2 == LFE2_3D.Yes ? LFE2.Yes : LFE2.No;
                roomConfigDataBlock.TpBC = dataBlock.TpBC == TpBC_3D.Yes ? TpBC.Yes : TpBC.No;
                roomConfigDataBlock.SiL_SiR = dataBlock.SiL_SiR == SiL_SiR_3D.Yes ? SiL_SiR.Yes : SiL_SiR.No;
                roomConfigDataBlock.TpSiL_TpSiR = dataBlock.TpSiL_TpSiR == TpSiL_TpSiR_3D.Yes ? TpSiL_TpSiR.Yes : TpSiL_TpSiR.No;
                roomConfigDataBlock.TpBL_TpBR = dataBlock.TpBL_TpBR == TpBL_TpBR_3D.Yes ? TpBL_TpBR.Yes : TpBL_TpBR.No;
                roomConfigDataBlock.BtFC = dataBlock.BtFC == BtFC_3D.Yes ? BtFC.Yes : BtFC.No;
                roomConfigDataBlock.BtFL_BtFR = dataBlock.BtFL_BtFR == BtFL_BtFR_3D.Yes ? BtFL_BtFR.Yes : BtFL_BtFR.No;
                roomConfigDataBlock.TpLS_TpRS = dataBlock.TpLS_TpRS == TpLS_TpRS_3D.Yes ? TpLS_TpRS.Yes : TpLS_TpRS.No; 
                
                // Added only after all fields are set, so the DTO never holds a half-filled block
                // from this loop.
                _edidContentDTO.CEABlock.DataBlocks.Add(roomConfigDataBlock);
            }

            return _edidContentDTO;
        }
    }
}
