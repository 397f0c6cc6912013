/*
 * Builds the report rows for the data blocks of an EDID's CEA extension block, turning each data
 * block into a view model chosen by the model interfaces it implements. CreateDataBlockVMs walks
 * the DataBlocks list in order and hands each match to a small factory method that wraps it in the
 * matching view model. The type tests are independent checks rather than an else-if chain, so a
 * block that implements several interfaces yields one row for each. A few factories also read
 * state held in the injected content DTO: the summary video format, the whole DTO, or the list of
 * all video data blocks.
 */
using System.Collections.Generic;
using System.Linq;

using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	/// <summary>
	/// Class that creates data block view models.
	/// </summary>
	internal class DataBlockVMCreator : IDataBlockVMCreator
	{
		//***********************************
		// FIELDS
		//***********************************
		private readonly IEDIDContentDTO _edidContentDTO;

		//***********************************
		// CONSTRUCTORS
		//***********************************
		public DataBlockVMCreator(IEDIDContentDTO edidContentDTO)
		{
			// The DTO reference is kept and read on every call to CreateDataBlockVMs, so each call
			// reflects the DTO's state at that moment.
			_edidContentDTO = edidContentDTO;
		}

		//***********************************
		// PUBLIC METHODS
		//***********************************
		public IList<IReportRowContent> CreateDataBlockVMs()
		{
			// A new list is built on each call, so callers never share a result between calls.
			var dataBlockVMCollection = new List<IReportRowContent>();

			// A missing CEA block, a null DataBlocks list or an empty one all yield an empty list
			// rather than an exception.
			if (_edidContentDTO.CEABlock == null || _edidContentDTO.CEABlock.DataBlocks == null || _edidContentDTO.CEABlock.DataBlocks.Count == 0)
			{
				return dataBlockVMCollection;
			}

			// Rows come out in the same order as the data blocks in the CEA block, with each block
			// adding zero or more rows.
			foreach (var dataBlock in _edidContentDTO.CEABlock.DataBlocks)
			{
				// Each check below is tried for every block with no early continue. A block that
				// matches none of the interfaces adds no row. A block that matches two interfaces
				// adds two rows, in the order the checks appear here.
				var audioDataBlock = dataBlock as ICEAAudioDataBlock;
				if (audioDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateAudioDataBlockVM(audioDataBlock));
				}

				var videoDataBlock = dataBlock as ICEAVideoDataBlock;
				if (videoDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateVideoDataBlockVM(videoDataBlock));
				}

				var hdmiVsdbDataBlock = dataBlock as ICEAHDMIVendorSpecificDataBlock;
				if (hdmiVsdbDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateHdmiVsdbVM(hdmiVsdbDataBlock));
				}

				var speakerAllocationDataBlock = dataBlock as ICEASpeakerAllocationDataBlock;
				if (speakerAllocationDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateSpeakerAllocationDataBlockVM(speakerAllocationDataBlock));
				}

				var videoCapabilityDataBlock = dataBlock as ICEAVideoCapabilityDataBlock;
				if (videoCapabilityDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateVideoCapabilityDataBlockVM(videoCapabilityDataBlock));
				}

				var colorimetryDataBlock = dataBlock as ICEAColorimetryDataBlock;
				if (colorimetryDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateColorimetryDataBlockVM(colorimetryDataBlock));
				}

				var vsvdb = dataBlock as ICEAVendorSpecificVideoDataBlock;
				if (vsvdb != null)
				{
					dataBlockVMCollection.Add(CreateVendorSpecificVideoDataBlockVM(vsvdb));
				}

				var vsadb = dataBlock as ICEAVendorSpecificAudioDataBlock;
				if (vsadb != null)
				{
					dataBlockVMCollection.Add(CreateVendorSpecificAudioDataBlockVM(vsadb));
				}

				var vesaDTCDataBlock = dataBlock as ICEAVesaDTCDataBlock;
				if (vesaDTCDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateVesaDTCDataBlockVM(vesaDTCDataBlock));
				}

				var vesaDisplayDeviceDataBlock = dataBlock as ICEAVesaDeviceDisplayDataBlock;
				if (vesaDisplayDeviceDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateVesaDeviceDisplayDataBlockVM(vesaDisplayDeviceDataBlock));
				}

				var ceaMiscellaneousAudioFields = dataBlock as ICEAMiscellaneousAudioFields;
				if (ceaMiscellaneousAudioFields != null)
				{
					dataBlockVMCollection.Add(CreateCEAMiscellaneousAudioFieldsVM(ceaMiscellaneousAudioFields));
				}

				var ceaHdmiVideoDataBlock = dataBlock as ICEAHDMIVideoDataBlock;
				if (ceaHdmiVideoDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateCEAHDMIVideoDataBlockVM(ceaHdmiVideoDataBlock));
				}

				var ceaVesaVideoTimingBlockExtension = dataBlock as ICEAVesaVideoTimingBlockExtension;
				if (ceaVesaVideoTimingBlockExtension != null)
				{
					dataBlockVMCollection.Add(CreateVesaVideoTimingBlockExtensionVM(ceaVesaVideoTimingBlockExtension));
				}

				//***********************************
				// HDMI 2.1
				//***********************************

				var ceaYCbCr420VideoDataBlock = dataBlock as ICEAYCbCr420VideoDataBlock;

				if (ceaYCbCr420VideoDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateYCbCr420VideoDataBlockVM(ceaYCbCr420VideoDataBlock));
				}

				var ceaYCbCr420CapabilityMapDataBlock = dataBlock as ICEAYCbCr420CapabilityMapDataBlock;

				if (ceaYCbCr420CapabilityMapDataBlock != null)
				{
					// The YCbCr 4:2:0 capability map view model gets every video data block in the
					// whole CEA block, including those after the map, in list order. The list is
					// rebuilt each time a capability map block is met.
					var videoDataBlock2 = _edidContentDTO.CEABlock.DataBlocks.OfType<ICEAVideoDataBlock>().ToList();
					dataBlockVMCollection.Add(CreateYCbCr420CapabilityMapDataBlockVM(ceaYCbCr420CapabilityMapDataBlock, videoDataBlock2));
				}

				var hdmiForumVSDB = dataBlock as ICEAHDMIForumVendorSpecificDataBlock;

				if (hdmiForumVSDB != null)
				{
					// The same HDMI Forum data block is shown by a different view model depending
					// on the summary video format. CEAHDMIForumVSDB21VM is used only when the
					// format equals DetailedVideoFormat.HDMIv21, and CEAHDMIForumVSDBVM is used
					// for every other value.
					if (_edidContentDTO.SummaryInformation.DetailedVideoFormat == DetailedVideoFormat.HDMIv21)
					{
						dataBlockVMCollection.Add(CreateHDMIForumVsdbVM21(hdmiForumVSDB));
					}
					else
					{
						dataBlockVMCollection.Add(CreateHDMIForumVsdbVM(hdmiForumVSDB));
					}
				}

				var hdrStaticMetadataBlock = dataBlock as ICEAHDRStaticMetadataBlock;

				if (hdrStaticMetadataBlock != null)
				{
					dataBlockVMCollection.Add(CreateHDRStaticMetadataBlockVM(hdrStaticMetadataBlock));
				}

				var hdmiAudioDataBlock = dataBlock as ICEAHDMIAudioDataBlock;

				if (hdmiAudioDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateHdmiAudioDataBlockVM(hdmiAudioDataBlock));
				}

				var hdrDynamicMetaDataBlock = dataBlock as IHDRDynamicMetaDataBlock;

				if (hdrDynamicMetaDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateHDRDynamicMetaDataBlockVM(hdrDynamicMetaDataBlock));
				}

				var videoFormatPreferenceDataBlock = dataBlock as IVideoFormatPreferenceDataBlock;

				if (videoFormatPreferenceDataBlock != null)
				{
					// The video format preference view model takes the whole content DTO, not just
					// the block, so it can look at other parts of the EDID.
					dataBlockVMCollection.Add(CreateVideoFormatPreferenceDataBlockVM(videoFormatPreferenceDataBlock, _edidContentDTO));
				}

				var roomConfigurationDataBlock = dataBlock as IRoomConfigurationDataBlock;

				if (roomConfigurationDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateRoomConfigurationDataBlockVM(roomConfigurationDataBlock));
				}

				var speakerLocationDataBlock = dataBlock as ISpeakerLocationDataBlock;

				if (speakerLocationDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateSpeakerLocationDataBlockVM(speakerLocationDataBlock));
				}

				var infoFrameDataBlock = dataBlock as IInfoFrameDataBlock;

				if (infoFrameDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateInfoFrameDataBlockVM(infoFrameDataBlock));
				}

				// Blocks typed as reserved still get a row, so they stay visible in the report.
				var ceaReservedDataBlock = dataBlock as ICEAReservedDataBlock;

				if (ceaReservedDataBlock != null)
				{
					dataBlockVMCollection.Add(CreateCEAReservedDataBlockVM(ceaReservedDataBlock));
				}
			}

			// The list holds one entry per interface match, so its count can differ from the
			// number of data blocks.
			return dataBlockVMCollection;
		}

		//***********************************
		// PRIVATE METHODS
		//***********************************
		private static IReportRowContent CreateAudioDataBlockVM(ICEAAudioDataBlock audioDataBlock)
		{
			return new CEAAudioDataBlockVM(audioDataBlock);
		}

		private static IReportRowContent CreateVideoDataBlockVM(ICEAVideoDataBlock videoDataBlock)
		{
			return new CEAVideoDataBlockVM(videoDataBlock);
		}

		private static IReportRowContent CreateHdmiVsdbVM(ICEAHDMIVendorSpecificDataBlock hdmiVSDB)
		{
			return new CEAHdmiVsdbVM(hdmiVSDB);
		}

		private static IReportRowContent CreateSpeakerAllocationDataBlockVM(ICEASpeakerAllocationDataBlock speakerAllocationDataBlock)
		{
			return new CEASpeakerAllocationDataBlockVM(speakerAllocationDataBlock);
		}

		private static IReportRowContent CreateVideoCapabilityDataBlockVM(ICEAVideoCapabilityDataBlock vcdb)
		{
			return new CEAVideoCapabilityDataBlockVM(vcdb);
		}

		private IReportRowContent CreateColorimetryDataBlockVM(ICEAColorimetryDataBlock colorimetryDataBlock)
		{
			// Unlike the other factories, this one is an instance method because it reads the
			// summary video format from the stored DTO and passes it to the view model.
			return new CEAColorimetryDataBlockVM(colorimetryDataBlock, _edidContentDTO.SummaryInformation.DetailedVideoFormat);
		}

		private static IReportRowContent CreateVendorSpecificVideoDataBlockVM(ICEAVendorSpecificVideoDataBlock vendorSpecificVideoDataBlock)
		{
			return new CEAVendorSpecificVideoDataBlockVM(vendorSpecificVideoDataBlock);
		}

		private static IReportRowContent CreateVendorSpecificAudioDataBlockVM(ICEAVendorSpecificAudioDataBlock vendorSpecificAudioDataBlock)
		{
			return new CEAVendorSpecificAudioDataBlockVM(vendorSpecificAudioDataBlock);
		}

		private static IReportRowContent CreateVesaDTCDataBlockVM(ICEAVesaDTCDataBlock vesaDTCDataBlock)
		{
			return new CEAVesaDTCDataBlockVM(vesaDTCDataBlock);
		}

		private static IReportRowContent CreateVesaDeviceDisplayDataBlockVM(ICEAVesaDeviceDisplayDataBlock vesaDeviceDisplayDataBlock)
		{
			return new CEAVesaDeviceDisplayDataBlockVM(vesaDeviceDisplayDataBlock);
		}

		private static IReportRowContent CreateVesaVideoTimingBlockExtensionVM(ICEAVesaVideoTimingBlockExtension vesaVideoTimingBlockExtension)
		{
			return new CEAVesaVideoTimingBlockExtensionVM(vesaVideoTimingBlockExtension);
		}

		private static IReportRowContent CreateCEAMiscellaneousAudioFieldsVM(ICEAMiscellaneousAudioFields miscellaneousAudioFields)
		{
			return new CEAMiscellaneousAudioFieldsVM(miscellaneousAudioFields);
		}

		private static IReportRowContent CreateCEAHDMIVideoDataBlockVM(ICEAHDMIVideoDataBlock hdmiVideoDataBlock)
		{
			return new CEAHDMIVideoDataBlockVM(hdmiVideoDataBlock);
		}

		//***********************************
		// HDMI 2.1 METHODS
		//***********************************
		private static IReportRowContent CreateHDRDynamicMetaDataBlockVM(IHDRDynamicMetaDataBlock hdrDynamicMetaDataBlock)
		{
			return new HDRDynamicMetaDataBlockVM(hdrDynamicMetaDataBlock);
		}

		/// <summary>
		/// The parameter named _edidContentDTO is passed in explicitly because the method is static
		/// and cannot reach the field of the same name.
		/// </summary>
		private static IReportRowContent CreateVideoFormatPreferenceDataBlockVM(IVideoFormatPreferenceDataBlock videoFormatPreferenceDataBlockVM, IEDIDContentDTO _edidContentDTO)
		{
			return new VideoFormatPreferenceDataBlockVM(videoFormatPreferenceDataBlockVM, _edidContentDTO);
		}

		/// <summary>
		/// The parameter name does not match its type. The value is a room configuration block and
		/// is passed unchanged to RoomConfigurationDataBlockVM.
		/// </summary>
		private static IReportRowContent CreateRoomConfigurationDataBlockVM(IRoomConfigurationDataBlock videoFormatPreferenceDataBlockVM)
		{
			return new RoomConfigurationDataBlockVM(videoFormatPreferenceDataBlockVM);
		}

		private static IReportRowContent CreateSpeakerLocationDataBlockVM(ISpeakerLocationDataBlock speakerLocationDataBlock)
		{
			return new SpeakerLocationDataBlockVM(speakerLocationDataBlock);
		}

		private static IReportRowContent CreateInfoFrameDataBlockVM(IInfoFrameDataBlock infoFrameDataBlock)
		{
			return new InfoFrameDataBlockVM(infoFrameDataBlock);
		}

		private static IReportRowContent CreateCEAReservedDataBlockVM(ICEAReservedDataBlock ceaReservedDataBlock)
		{
			return new CEAReservedDataBlockVM(ceaReservedDataBlock);
		}

		private static IReportRowContent CreateYCbCr420VideoDataBlockVM(ICEAYCbCr420VideoDataBlock yCbCr420VideoDataBlock)
		{
			return new CEAYCbCr420VideoDataBlockVM(yCbCr420VideoDataBlock);
		}

		/// <summary>
		/// The video data block list is handed over as the same List instance built in
		/// CreateDataBlockVMs.
		/// </summary>
		private static IReportRowContent CreateYCbCr420CapabilityMapDataBlockVM(ICEAYCbCr420CapabilityMapDataBlock yCbCr420CapabilityMapDataBlock, List<ICEAVideoDataBlock> videoDataBlockReference)
		{
			return new CEAYCbCr420CapabilityMapDataBlockVM(yCbCr420CapabilityMapDataBlock, videoDataBlockReference);
		}

		/// <summary>
		/// This is the view model used for the HDMI Forum data block whenever the summary format is
		/// anything other than HDMIv21.
		/// </summary>
		private static IReportRowContent CreateHDMIForumVsdbVM(ICEAHDMIForumVendorSpecificDataBlock hdmiForumVSDB)
		{
			return new CEAHDMIForumVSDBVM(hdmiForumVSDB);
		}

		/// <summary>
		/// This takes the same block type as CreateHDMIForumVsdbVM and is only called when the
		/// summary format is HDMIv21.
		/// </summary>
		private static IReportRowContent CreateHDMIForumVsdbVM21(ICEAHDMIForumVendorSpecificDataBlock hdmiForumVSDB)
		{
			return new CEAHDMIForumVSDB21VM(hdmiForumVSDB);
		}

		private static IReportRowContent CreateHDRStaticMetadataBlockVM(ICEAHDRStaticMetadataBlock hdrStaticMetadataBlock)
		{
			return new CEAHDRStaticMetadataBlockVM(hdrStaticMetadataBlock);
		}

		private static IReportRowContent CreateHdmiAudioDataBlockVM(ICEAHDMIAudioDataBlock hdmiAudioDataBlock)
		{
			return new CEAHDMIAudioDataBlockVM(hdmiAudioDataBlock);
		}
	}
}
