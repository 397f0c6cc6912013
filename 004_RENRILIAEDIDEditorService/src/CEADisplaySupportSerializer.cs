using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// Serializes the display support of the CEA Extension.
	/// </summary>
	public class CEADisplaySupportSerializer : IEDIDContentDTOSerializer
	{
		private readonly ICEADisplaySupport _displaySupport;
		private readonly byte[] _serializedData;

		private const int SupportedValue = 1;
		private const int NotSupportedValue = 0;

		/// <summary>
		/// Gets an instance of <see cref="CEADisplaySupportSerializer"/>.
		/// </summary>
		/// <param name="displaySupport">An instance of <see cref="ICEADisplaySupport"/> to indicate its supported values.</param>
		/// <param name="serializedData">A <see cref="byte"/> array containing the serialized data.</param>
		public CEADisplaySupportSerializer(ICEADisplaySupport displaySupport, byte[] serializedData)
		{
			_displaySupport = displaySupport;
			_serializedData = serializedData;
		}

		/// <summary>
		/// Serializes the support flags of <see cref="ICEADisplaySupport"/>.
		/// </summary>
		public void Serialize()
		{
			Serialize(_displaySupport.UnderScan, 0x7F, 0x07);
			Serialize(_displaySupport.BasicAudio, 0xBF, 0x06);
			Serialize(_displaySupport.YCbCr444, 0xDF, 0x05);
			Serialize(_displaySupport.YCbCr422, 0xEF, 0x04);
		}

		private void Serialize(Supported isFeatureSupported, byte bitMask, byte bitIndex)
		{
			if (bitMask > 0xFF || bitIndex > 0xFF)
			{
				throw new EDIDReadWriteException("One or more arguments exceed the maximum allowable value.");
			}

			byte originalByte = _serializedData[131];
			int supportBitValue = (isFeatureSupported.Equals(Supported.Yes)) ? SupportedValue : NotSupportedValue;
			_serializedData[131] = (byte)((originalByte & bitMask) | (supportBitValue << bitIndex));
		}
	}
}
