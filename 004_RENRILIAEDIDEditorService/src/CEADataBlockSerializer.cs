using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// Serializes Data Blocks of an <see cref="ICEABlock"/>.
	/// </summary>
	public class CEADataBlockSerializer : IEDIDContentDTOSerializer
	{
		private readonly IList<ICEADataBlock> _dataBlocks;
		private readonly byte[] _serializedData;
		private IDataBlockSerializerFactory _serializerFactory;
		private readonly IOffsetHelper _offsetHelper;

		/// <summary>
		/// Gets an instance of <see cref="CEADataBlockSerializer"/>.
		/// </summary>
		/// <param name="dataBlocks">A <see cref="IList{T}"/> of <see cref="ICEADataBlock"/> containing the <see cref="ICEABlock"/> Data Blocks to be serialized.</param>
		/// <param name="serializedData">The serialized content.</param>
		/// <param name="offsetHelper">An instance of <see cref="IOffsetHelper"/> to help track the data offset.</param>
		public CEADataBlockSerializer(IList<ICEADataBlock> dataBlocks, byte[] serializedData, IOffsetHelper offsetHelper)
		{
			_dataBlocks = dataBlocks;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
		}

		/// <summary>
		/// Serializes all <see cref="ICEABlock"/> <see cref="ICEADataBlock"/>.
		/// </summary>
		public void Serialize()
		{
			foreach (ICEADataBlock dataBlock in _dataBlocks)
			{
				IEDIDContentDTOSerializer dataBlockSerializer = SerializerFactory.CreateDataBlockSerializer(dataBlock);

				if (dataBlockSerializer != null)
				{
					dataBlockSerializer.Serialize();
				}
			}
		}

		private IDataBlockSerializerFactory SerializerFactory
		{
			get { return _serializerFactory ?? (_serializerFactory = new DataBlockSerializerFactory(_serializedData, _offsetHelper, _dataBlocks)); }
		}
	}
}
