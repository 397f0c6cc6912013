using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// Serializes <see cref="IDetailedTimingDescriptor"/> values to CEA Extension block.
	/// </summary>
	public class CEADetailedTimingDescriptorSerializer : DetailedTimingDescriptorSerializerBase
	{
		private readonly IOffsetHelper _offsetHelper;

		/// <summary>
		/// Gets an instance of <see cref="CEADetailedTimingDescriptorSerializer"/>.
		/// </summary>
		/// <param name="detailedTimingDescriptor">The <see cref="IDetailedTimingDescriptor"/> to serialize.</param>
		/// <param name="serializedData">A <see cref="byte"/> array containing the serialized data.</param>
		/// <param name="offsetHelper">A <see cref="IOffsetHelper"/> transcribing to CEA Extension <see cref="IDetailedTimingDescriptor"/> Offset.</param>
		public CEADetailedTimingDescriptorSerializer(IDetailedTimingDescriptor detailedTimingDescriptor, byte[] serializedData, IOffsetHelper offsetHelper)
			: base(detailedTimingDescriptor, serializedData)
		{
			_offsetHelper = offsetHelper;
		}

		protected override int DTDBeginOffset
		{
			get { return _offsetHelper.CurrentOffset; }
		}

		protected override int GetPropertyBeginOffset(int propertyAddress)
		{
			return _offsetHelper.CurrentOffset + propertyAddress;
		}
	}
}
