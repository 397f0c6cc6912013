/*
 * Writes the HDMI-specific part of an HDMI vendor block at the shared offset. The first byte holds
 * the image size, 3D multi-presence and 3D-present flags. The next holds the HDMI VIC count and
 * the 3D data length. Then come one byte per HDMI VIC, the optional 3D structure and mask bytes,
 * and the 2D VIC order entries. Each step writes at the current offset and advances it, so
 * Serialize's order is required. The extension's Video Data Block is looked up to turn short video
 * descriptors into indices. Entries whose descriptor is missing from it are removed from the
 * model; for the 2D VIC order, the model's payload length and the already written 3D length also
 * shrink.
 */
using System.Collections.Generic;
using RENRILIA.EDIDEditor.Model;
using System.Linq;
using Structure3D = RENRILIA.EDIDEditor.Model.Structure3D;
using Lanterex.EDIDLib;
using Structure3DLib = Lanterex.EDIDLib.Structure3D;
using ICEAVideoDataBlock = RENRILIA.EDIDEditor.Model.ICEAVideoDataBlock;

namespace RENRILIA.EDIDEditor.Service
{
	/// <summary>
	/// Serializes <see cref="ICEAHDMIVendorSpecificDataBlock"/> object to its respective values in the extension.
	/// </summary>
	public class CEAHDMI3DDataSerializer : IEDIDContentDTOSerializer
	{
		private readonly ICEAHDMIVendorSpecificDataBlock _hdmiVSDB;
		private readonly byte[] _serializedData;
		private readonly IOffsetHelper _offsetHelper;
		private readonly IList<ICEADataBlock> _dataBlocks;

		private const byte MaxImageSizeValue = 3;
		/// <summary>
		/// The mask 0xE7 clears bits 3–4, where the image size goes; 0x9F clears bits 5–6 for
		/// multi-presence, and 0x7F clears bit 7 for 3D presence.
		/// </summary>
		private const byte ImageSizeMask = 0xE7;
		private const byte ImageSizeTrailingBits = 3;

		private const byte MultiPresence3DMask = 0x9F;
		private const byte MultiPresence3DTrailingBits = 5;

		private const byte Is3DSupportedMask = 0x7F;
		private const byte Is3DSupportedTrailingBits = 7;

		private const byte MaxVICLength = 7;
		/// <summary>
		/// In the length byte, the VIC count takes bits 5–7 (at most 7) and the 3D data length
		/// takes bits 0–4 (at most 31).
		/// </summary>
		private const byte VICLengthMask = 0x1F;
		private const byte VICLengthTrailingBits = 5;

		private const byte Max3DLength = 31;
		private const byte Hdmi3DLengthMask = 0xE0;

		private const byte MaxVIC = 0xFF;

		private const byte Hdmi2DVICOrderTrailingBits = 4;
		private const byte Hdmi2DVICOrderMask = 0x0F;

		private const byte Hdmi3DDetailMask = 0xF0;

		private ICEAVideoDataBlock _videoDataBlock;
		/// <summary>
		/// Gets an instance of <see cref="CEAHDMI3DDataSerializer"/>.
		/// </summary>
		/// <param name="hdmiVSDB">The <see cref="ICEAHDMIVendorSpecificDataBlock"/> to serialize.</param>
		/// <param name="serializedData">A <see cref="byte"/> array containing the serialized data.</param>
		/// <param name="offsetHelper">A <see cref="IOffsetHelper"/> to help manage the offset.</param>
		/// <param name="dataBlocks">The Data Blocks of the extension, used to look up the Video Data Block.</param>
		public CEAHDMI3DDataSerializer(ICEAHDMIVendorSpecificDataBlock hdmiVSDB, byte[] serializedData, IOffsetHelper offsetHelper, IList<ICEADataBlock> dataBlocks)
		{
			_hdmiVSDB = hdmiVSDB;
			_serializedData = serializedData;
			_offsetHelper = offsetHelper;
			_dataBlocks = dataBlocks;
		}

		/// <summary>
		/// Serializes an <see cref="ICEAHDMIVendorSpecificDataBlock"/>.
		/// </summary>
		public void Serialize()
		{
			SerializeImageSize();
			Serialize3DMultiPresence();
			Serialize3DPresence();
			SerializeHdmiLengthData();
			SerializeHdmiVICs();
			Serialize3DSupportedVideoData();
		}

		private void SerializeImageSize()
		{
			// Only values 0–3 fit the two bits. For example, 2 becomes 0x10 after the shift by 3.
			if (_hdmiVSDB.ImageSize > (ImageSize) MaxImageSizeValue)
			{
				throw new EDIDReadWriteException("Invalid Image size value.");
			}

			byte originalByte = _serializedData[_offsetHelper.CurrentOffset];
			_serializedData[_offsetHelper.CurrentOffset] = (byte)((originalByte & ImageSizeMask) | ((int)_hdmiVSDB.ImageSize << ImageSizeTrailingBits));
		}

		private void Serialize3DMultiPresence()
		{
			// Multi-presence also has two bits, so the same limit of 3 applies.
			if (_hdmiVSDB.MultiPresent3D > MaxImageSizeValue)
			{
				throw new EDIDReadWriteException("Invalid 3D value.");
			}

			byte originalByte = _serializedData[_offsetHelper.CurrentOffset];
			_serializedData[_offsetHelper.CurrentOffset] = (byte)((originalByte & MultiPresence3DMask) | (_hdmiVSDB.MultiPresent3D << MultiPresence3DTrailingBits));
		}

		private void Serialize3DPresence()
		{
			// When 3D is not supported, bit 7 keeps its existing value rather than being cleared.
			if (_hdmiVSDB.Is3DSupported.Equals(Supported.Yes))
			{
				byte originalByte = _serializedData[_offsetHelper.CurrentOffset];
				_serializedData[_offsetHelper.CurrentOffset] = (byte)((originalByte & Is3DSupportedMask) | (1 << Is3DSupportedTrailingBits));
			}

			// The three flag steps share one byte, so the offset advances only here.
			_offsetHelper.MoveNext();
		}

		#region SerializeHdmiLengthData 
		private void SerializeHdmiLengthData()
		{
			SerializeVICLength();
			SerializeHdmi3DLength();
			_offsetHelper.MoveNext();
		}

		private void SerializeVICLength()
		{
			// The count of HDMI video descriptors becomes the VIC length, and each one later takes
			// a byte in SerializeHdmiVICs.
			int vicLength = _hdmiVSDB.HDMIVideoDescriptors.Count;

			if (vicLength > MaxVICLength)
			{
				throw new EDIDReadWriteException("Invalid VIC Length.");
			}

			byte originalByte = _serializedData[_offsetHelper.CurrentOffset];
			_serializedData[_offsetHelper.CurrentOffset] = (byte)((originalByte & VICLengthMask) | (vicLength << VICLengthTrailingBits));
		}

		private void SerializeHdmi3DLength()
		{
			int hdmi3DDataLengthCount = _hdmiVSDB.HDMI2DVICOrderData.Count;
			// Each 2D VIC order entry counts one byte, plus one more for entries with side-by-side
			// half. Multi-presence 1 adds the two structure bytes, and 2 adds those plus two mask
			// bytes. For example, three entries, one side-by-side half, with multi-presence 2 give
			// 3 + 1 + 4 = 8.
			hdmi3DDataLengthCount += GetNumberOfSideBySide3DStructures();

			int length3Dpres = 0;

			if (_hdmiVSDB.MultiPresent3D == 1)
			{
				length3Dpres += 2; //3D Structure byte length.
			}

			if (_hdmiVSDB.MultiPresent3D == 2)
			{
				length3Dpres += 4; //3D Structure & 3D Mask byte length.
			}

			hdmi3DDataLengthCount += length3Dpres;

			if (hdmi3DDataLengthCount > Max3DLength)
			{
				throw new EDIDReadWriteException("Invalid 3D Length");
			}

			byte preservedBits = _serializedData[_offsetHelper.CurrentOffset];
			_serializedData[_offsetHelper.CurrentOffset] = (byte)((preservedBits & Hdmi3DLengthMask) | hdmi3DDataLengthCount);
			// The position is stored so that DecreaseHdmi3DLength can later correct this field
			// after the offset has moved on.
			HDMI3DLengthIndex = _offsetHelper.CurrentOffset;
		}

		private int GetNumberOfSideBySide3DStructures()
		{
			int count = 0;

			foreach (ICEAHDMI3DSupportedVideo data in _hdmiVSDB.HDMI2DVICOrderData)
			{
				if (data.Supported3DStructure.Contains(Structure3D.SideBySideHalf))
				{
					count++;
				}
			}

			return count;
		}
		#endregion

		/// <summary>
		/// 3 bits allocated for VIC Length, whole byte for each video descriptor
		/// </summary>
		private void SerializeHdmiVICs()
		{
			foreach (IShortVideoDescriptor videoDescriptor in _hdmiVSDB.HDMIVideoDescriptors)
			{
				if (videoDescriptor.VideoIdentificationCode > MaxVIC)
				{
					throw new EDIDReadWriteException("Invalid VIC.");
				}

				// Each VIC takes one whole byte, written in list order.
				_serializedData[_offsetHelper.CurrentOffset] = (byte) videoDescriptor.VideoIdentificationCode;
				_offsetHelper.MoveNext();
			}
		}

		private void Serialize3DSupportedVideoData()
		{
			Serialize3DMultiPresentData();
			Serialize2DVICOrder();
		}

		private void Serialize3DMultiPresentData()
		{
			// Only multi-presence 1 or 2 writes anything below. Value 1 writes the two structure
			// bytes, and value 2 writes those and then the two mask bytes, matching what
			// SerializeHdmi3DLength counted.
			if (_hdmiVSDB.HDMI3DSupportedVideoData.Count == 0 && _hdmiVSDB.MultiPresent3D != 1 && _hdmiVSDB.MultiPresent3D != 2)
			{
				return;
			}

			switch (_hdmiVSDB.MultiPresent3D)
			{
				case 1:
					SerializeSupported3DStructure();
					break;
				case 2:
					SerializeSupported3DStructure();
					Serialize3DMask();
					break;
			}
		}

		private void SerializeSupported3DStructure()
		{
			// The structures of all entries are merged into one two-byte field. Side-by-side half
			// assigns 1 to the whole first byte, top-and-bottom sets bit 6 of the second byte, and
			// frame packing sets bit 0 of the second byte.
			foreach (ICEAHDMI3DSupportedVideo video in _hdmiVSDB.HDMI3DSupportedVideoData)
			{
				foreach (Structure3D structure in video.Supported3DStructure)
				{
					if (structure == Structure3D.SideBySideHalf &&
					    !EDIDCalculator.IsBitSet(_serializedData[_offsetHelper.CurrentOffset], 0))
					{
						_serializedData[_offsetHelper.CurrentOffset] = 1;
					}
					else if (structure == Structure3D.TopAndBottom &&
					         !EDIDCalculator.IsBitSet(_serializedData[_offsetHelper.CurrentOffset + 1], 6))
					{
						SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset + 1, 6);
					}
					else if (structure == Structure3D.FramePacking &&
					         !EDIDCalculator.IsBitSet(_serializedData[_offsetHelper.CurrentOffset + 1], 0))
					{
						SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset + 1, 0);
					}
				}
			}

			// The offset always advances two bytes, even when no structure was set.
			_offsetHelper.MoveNext(2);
		}

		private void Serialize3DMask()
		{
			List<ICEAHDMI3DSupportedVideo> nonExistentSVDs = new List<ICEAHDMI3DSupportedVideo>();

			foreach (ICEAHDMI3DSupportedVideo video in _hdmiVSDB.HDMI3DSupportedVideoData)
			{
				// Without a Video Data Block or with an empty one, entries are skipped without
				// being removed, unlike in Serialize2DVICOrder.
				if (VideoDataBlock == null || VideoDataBlock.ShortVideoDescriptors.Count == 0)
					continue;

				int vdIndex = VideoDataBlock.ShortVideoDescriptors.IndexOf(video.VideoDescriptor);

				if (vdIndex == -1)
					nonExistentSVDs.Add(video);
				else
				{
					// The two mask bytes cover indices 0–15. Indices 8–15 go to the first byte at
					// bit index − 8, so 10 sets bit 2. Indices 0–7 go to the second byte, so 3
					// sets bit 3.
					if ((vdIndex) > 15)
						throw new EDIDReadWriteException(
							"Invalid 3D Mask. Mask only supports up to 16th VIC of the Video Data Block.");

					if ((vdIndex) > 0 && (vdIndex) >= 8)
					{
						SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset, (byte)(vdIndex - 8));
					}
					else
					{
						SerializationHelper.SetBit(_serializedData, _offsetHelper.CurrentOffset + 1, (byte)vdIndex);
					}
				}
			}
			// Entries whose descriptor is absent from the Video Data Block are removed from the
			// model, but the mask bytes are still counted and skipped.
			RemoveNonExistentSVDsFrom3DSupportedVideoData(nonExistentSVDs);
			_offsetHelper.MoveNext(2);
		}

		private void RemoveNonExistentSVDsFrom3DSupportedVideoData(IList<ICEAHDMI3DSupportedVideo> nonExistentSVDs)
		{
			foreach (ICEAHDMI3DSupportedVideo svd in nonExistentSVDs)
			{
				if (_hdmiVSDB.HDMI3DSupportedVideoData.Contains(svd))
				{
					_hdmiVSDB.HDMI3DSupportedVideoData.Remove(svd);
				}
			}
		}

		private void Serialize2DVICOrder()
		{
			if (_hdmiVSDB.HDMI2DVICOrderData.Count == 0)
			{
				return;
			}

			List<ICEAHDMI3DSupportedVideo> nonExistentSVDs = new List<ICEAHDMI3DSupportedVideo>();

			foreach (ICEAHDMI3DSupportedVideo video in _hdmiVSDB.HDMI2DVICOrderData)
			{
				// Here a missing or empty Video Data Block marks every entry for removal.
				if (VideoDataBlock == null || VideoDataBlock.ShortVideoDescriptors.Count == 0)
				{
					nonExistentSVDs.Add(video);
					continue;
				}

				int vdIndex = VideoDataBlock.ShortVideoDescriptors.IndexOf(video.VideoDescriptor);

				if (vdIndex == -1)
					nonExistentSVDs.Add(video);
				else
				{
					// The index is stored in a 4-bit nibble, so only 0–15 fit.
					if (vdIndex > 15)
						throw new EDIDReadWriteException("Invalid 2D VIC Order index. 2D VIC Order only supports up to 16th VIC of the Video Data Block.");

					if (video.Supported3DStructure.Count == 0)
						throw new EDIDReadWriteException("2D VIC Order must have a supported 3D structure.");

					foreach (Structure3D supported3DStructure in video.Supported3DStructure)
					{
						// Each structure gets its own byte: the Video Data Block index in the
						// upper nibble and the mapped structure value in the lower nibble. For
						// example, index 2 puts 0x20 in the upper half.
						_serializedData[_offsetHelper.CurrentOffset] = (byte)((_serializedData[_offsetHelper.CurrentOffset] & Hdmi2DVICOrderMask) | (vdIndex << Hdmi2DVICOrderTrailingBits));
						_serializedData[_offsetHelper.CurrentOffset] = (byte)((_serializedData[_offsetHelper.CurrentOffset] & Hdmi3DDetailMask) | (int)GetMapped3DStructure(supported3DStructure));

						// Side-by-side half takes a second byte, written as 0x10, before the
						// offset moves on.
						if (supported3DStructure.Equals(Structure3D.SideBySideHalf))
						{
							_offsetHelper.MoveNext();
							_serializedData[_offsetHelper.CurrentOffset] = 0x10;
						}

						_offsetHelper.MoveNext();
					}
				}
			}
			// Removed entries wrote no bytes, so the lengths counted earlier are reduced to match.
			RemoveNonExistentSVDsFrom2DVICOrderData(nonExistentSVDs);
		}

		private void RemoveNonExistentSVDsFrom2DVICOrderData(IList<ICEAHDMI3DSupportedVideo> nonExistentSVDs)
		{
			foreach (ICEAHDMI3DSupportedVideo svd in nonExistentSVDs)
			{
				if (_hdmiVSDB.HDMI2DVICOrderData.Contains(svd))
				{
					_hdmiVSDB.HDMI2DVICOrderData.Remove(svd);
					// One byte is taken off both the model's payload length and the written 3D
					// length, and a second byte is taken off if the entry had side-by-side half,
					// as SerializeHdmi3DLength counted it.
					_hdmiVSDB.PayloadLength -= 1;
					DecreaseHdmi3DLength();

					if (svd.Supported3DStructure.Contains(Structure3D.SideBySideHalf))
					{
						_hdmiVSDB.PayloadLength -= 1;
						DecreaseHdmi3DLength();
					}
				}
			}
		}

		private void DecreaseHdmi3DLength()
		{
			// SerializeHdmi3DLength must have run first to set HDMI3DLengthIndex. Only the low
			// five bits change; for example, 0x65 (VIC length 3, 3D length 5) becomes 0x64.
			int length = _serializedData[HDMI3DLengthIndex] & 0x1F;
			length -= 1;
			_serializedData[HDMI3DLengthIndex] = (byte) ((_serializedData[HDMI3DLengthIndex] & Hdmi3DLengthMask) | length);
		}

		/// <summary>
		/// Maps the model's structure values to the library enum whose numeric values are written
		/// in the 2D VIC order lower nibble. FutureUse maps to Reserved, and any unlisted value
		/// falls back to LDepth.
		/// </summary>
		private static Structure3DLib GetMapped3DStructure(Structure3D structure3D)
		{
			switch (structure3D)
			{
				case Structure3D.FieldAlternative:
					return Structure3DLib.FieldAlternative;
				case Structure3D.SideBySideFull:
					return Structure3DLib.SideBySideFull;
				case Structure3D.FramePacking:
					return Structure3DLib.FramePacking;
				case Structure3D.FutureUse:
					return Structure3DLib.Reserved;
				case Structure3D.LineAlternative:
					return Structure3DLib.LineAlternative;
				case Structure3D.LDepth:
					return Structure3DLib.LDepth;
				case Structure3D.LDepthGraphics:
					return Structure3DLib.LDepthGraphics;
				case Structure3D.SideBySideHalf:
					return Structure3DLib.SideBySideHalf;
				case Structure3D.TopAndBottom:
					return Structure3DLib.TopAndBottom;
				default:
					return Structure3DLib.LDepth;
			}
		}

		private ICEAVideoDataBlock VideoDataBlock
		{
			// This is null when the lookup result is not an ICEAVideoDataBlock; callers check for
			// that.
			get { return _videoDataBlock ?? (_videoDataBlock = DescriptorHelper.GetDataBlock(_dataBlocks, typeof(ICEAVideoDataBlock)) as ICEAVideoDataBlock); }
		}

		private int HDMI3DLengthIndex { get; set; }
	}
}
