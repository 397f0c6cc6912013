/*
 * Shows a short audio descriptor whose format is identified by an extension code, and maps that
 * code to a display name. AudioFormat and AudioFormatCodeExtension return the same name, so
 * wherever AudioFormat is bound, the extension name replaces the base format name.
 * GenerateReportRowContent emits a single four-column row: the extension name, the channel count,
 * the empty format-specific column and the supported frequencies.
 */
using RENRILIA.EDIDEditor.Main.Properties;
using RENRILIA.EDIDEditor.Model;
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEAShortAudioDescriptor15VM : CEAShortAudioDescriptorVM, ICEAShortAudioDescriptor15VM, ICEAShortAudioDescriptorVM
	{
		private readonly ICEAShortAudioDescriptor15 _shortAudioDescriptor15;

		public CEAShortAudioDescriptor15VM(ICEAShortAudioDescriptor15 shortAudioDescriptor15) : base(shortAudioDescriptor15)
		{
			_shortAudioDescriptor15 = shortAudioDescriptor15;
		}

		public override string AudioFormat
		{
			get
			{
				return GetAudioFormatCodeExtensionDisplayText(_shortAudioDescriptor15.AudioFormatCodeExtension);
			}
		}

		public string AudioFormatCodeExtension
		{
			get
			{
				return GetAudioFormatCodeExtensionDisplayText(_shortAudioDescriptor15.AudioFormatCodeExtension);
			}
		}

		public override string AudioFormatSpecificData
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Codes 4 to 13 get fixed names. Codes 1 to 3 and every other value, including 0 and
		/// negative numbers, fall back to the localized reserved text taken directly from the
		/// resources class.
		/// </summary>
		private static string GetAudioFormatCodeExtensionDisplayText(int audioFormat)
		{
			switch (audioFormat)
			{
			case 1:
			case 2:
			case 3:
				return Resources.Fixed_Reserved;
			case 4:
				return "MPEG-4 HE-AAC";
			case 5:
				return "MPEG-4 HE-AAC v2";
			case 6:
				return "MPEG-4 AAC-LC";
			case 7:
				return "DRA";
			case 8:
				return "MPEG-4 HE-AAC + MPS";
			case 9:
				return "CTX";
			case 10:
				return "MPEG-4 AAC-LC + MPS";
			case 11:
				return "MPEG-H 3D Audio";
			case 12:
				return "AC-4";
			case 13:
				return "LPCM 3D Audio";
			default:
				return Resources.Fixed_Reserved;
			}
		}

		public IList<IReportRowVM> GenerateReportRowContent()
		{
			return new List<IReportRowVM>
			{
				new RowWith4ColumnsLevel1IndentVM(AudioFormatCodeExtension, MaximumChannels, AudioFormatSpecificData, SupportedFrequencies)
			};
		}
	}
}
