/*
 * Writes a room configuration CEA block. The base writes the header and extended tag code. Four
 * bytes follow, each built by OR-ing enum and count values, and then up to six coordinate bytes.
 * Speaker location coordinates are written only when SLD is Yes, and display coordinates only when
 * SLD and Display are both Yes. The body after the tag is therefore 4, 7 or 10 bytes long.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// The RoomConfigurationDataBlockSerializer serializes the RoomConfigurationDB.
	/// </summary>
	public class RoomConfigurationDataBlockSerializer : CEADataBlockSerializerBase, IEDIDContentDTOSerializer
	{
		/// <summary>
		/// Source block read by WriteBlockData; its enum members are cast and combined directly
		/// into output bytes.
		/// </summary>
		private readonly IRoomConfigurationDataBlock _rcdb;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;
		private const int HexBase = 16;

		public RoomConfigurationDataBlockSerializer(
			IRoomConfigurationDataBlock roomConfigurationDataBlock,
			byte[] serializedData, IOffsetHelper offsetHelper) :
			base(serializedData, offsetHelper)
		{
			_rcdb = roomConfigurationDataBlock;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes the RoomConfigurationDB.
		/// </summary>
		public void Serialize()
		{
			SerializeDataBlockHeader(_rcdb);
			SerializeExtendedTagCode(_rcdb);
			WriteBlockData();
		}

		private void WriteBlockData()
		{
            // Enum values are cast and OR-ed without shifting, so each enum's numeric values must
            // already sit at their bit positions in this byte. SpeakerCount is OR-ed raw, so it
            // must not overlap them.
            var value = _rcdb.SpeakerCount | (int)_rcdb.SLD | (int)_rcdb.Speaker | (int)_rcdb.Display;
            
            _serializedData[_offsetHelper.CurrentOffset] = (byte)value;
			_offsetHelper.MoveNext();

            // Second byte is one flag per speaker position, combined the same unshifted way as the
            // first.
            var value2 = (int)_rcdb.FL_FR | (int)_rcdb.LFE1 |
                (int)_rcdb.FC | (int)_rcdb.BL_BR | (int)_rcdb.BC | (int)_rcdb.FLC_FRC | (int)_rcdb.RLC_RRC | (int)_rcdb.FLW_FRW;

			_serializedData[_offsetHelper.CurrentOffset] = (byte)value2;
			_offsetHelper.MoveNext();

            // Third and fourth bytes follow the same rule, so a value that shares bits with
            // another in the same byte would merge silently.
            var value3 = (int)_rcdb.TpFL_TpFR |(int)_rcdb.TpC |  (int)_rcdb.TpFC | (int)_rcdb.LS_RS | (int)_rcdb.LFE2 |
                (int)_rcdb.TpBC | (int)_rcdb.SiL_SiR | (int)_rcdb.TpSiL_TpSiR;
               
			_serializedData[_offsetHelper.CurrentOffset] = (byte)value3;
			_offsetHelper.MoveNext();

            var value4 = (int)_rcdb.TpBL_TpBR |(int)_rcdb.BtFC | (int)_rcdb.BtFL_BtFR | (int)_rcdb.TpLS_TpRS;
                                                               

			_serializedData[_offsetHelper.CurrentOffset] = (byte)value4;
			_offsetHelper.MoveNext();

			// Xmax, Ymax and Zmax are written only with SLD set, each truncated to its low 8 bits.
			if (_rcdb.SLD == SLD.Yes)
			{
				_serializedData[_offsetHelper.CurrentOffset] = (byte)_rcdb.Xmax;
				_offsetHelper.MoveNext();
				_serializedData[_offsetHelper.CurrentOffset] = (byte)_rcdb.Ymax;
				_offsetHelper.MoveNext();
				_serializedData[_offsetHelper.CurrentOffset] = (byte)_rcdb.Zmax;
				_offsetHelper.MoveNext();

                // This check sits inside the SLD branch, so Display Yes with SLD No writes no
                // display coordinates.
                if(_rcdb.Display == Display.Yes)
                {
                _serializedData[_offsetHelper.CurrentOffset] = (byte)_rcdb.DisplayX;
                _offsetHelper.MoveNext();
                _serializedData[_offsetHelper.CurrentOffset] = (byte)_rcdb.DisplayY;
                _offsetHelper.MoveNext();
                _serializedData[_offsetHelper.CurrentOffset] = (byte)_rcdb.DisplayZ;
                _offsetHelper.MoveNext();
                }
            }
        }
	}
}
