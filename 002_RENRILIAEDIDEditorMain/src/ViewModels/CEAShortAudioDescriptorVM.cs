/*
 * Abstract base for the short audio descriptor view models. It holds the model descriptor and
 * turns its format code, channel count and sample-rate flags into display text. Subclasses supply
 * AudioFormatSpecificData and may override AudioFormat. SupportedFrequencies builds a
 * slash-separated list through GetSupportedFrequenciesForDisplay and AppendFrequency, and falls
 * back to a localized message when no rate is supported.
 */
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;
using System.Text;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public abstract class CEAShortAudioDescriptorVM : ViewModel, ICEAShortAudioDescriptorVM
	{
		private readonly ICEAShortAudioDescriptor _shortAudioDescriptor;

		/// <summary>
		/// Text for the column whose meaning depends on the descriptor type, such as a bitrate or a
		/// list of sample sizes.
		/// </summary>
		public abstract string AudioFormatSpecificData { get; }

		protected CEAShortAudioDescriptorVM(ICEAShortAudioDescriptor shortAudioDescriptor) : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
		{
			_shortAudioDescriptor = shortAudioDescriptor;
		}

		public virtual string AudioFormat
		{
			get
			{
				return GetAudioFormatDisplayText(_shortAudioDescriptor.AudioFormat);
			}
		}

		/// <summary>
		/// A channel count of 8 shows as "8-Ch".
		/// </summary>
		public string MaximumChannels
		{
			get
			{
				return string.Format("{0}-Ch", _shortAudioDescriptor.MaxChannels.ToString());
			}
		}

		public string SupportedFrequencies
		{
			get
			{
				string supportedFrequenciesForDisplay = GetSupportedFrequenciesForDisplay();
				if (!string.IsNullOrEmpty(supportedFrequenciesForDisplay))
				{
					return supportedFrequenciesForDisplay;
				}
				return ResourceLocator.GetResourceString("Fixed_NoSupportedFrequencies");
			}
		}

		/// <summary>
		/// Rates are probed in ascending order as kHz values. With 44.1, 48 and 96 supported, the
		/// result is "44.1/48/96 kHz". With none supported it is empty, and SupportedFrequencies
		/// substitutes the fallback text.
		/// </summary>
		private string GetSupportedFrequenciesForDisplay()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (_shortAudioDescriptor.IsFrequencySupported(32.0))
			{
				AppendFrequency(stringBuilder, "32");
			}
			if (_shortAudioDescriptor.IsFrequencySupported(44.1))
			{
				AppendFrequency(stringBuilder, "44.1");
			}
			if (_shortAudioDescriptor.IsFrequencySupported(48.0))
			{
				AppendFrequency(stringBuilder, "48");
			}
			if (_shortAudioDescriptor.IsFrequencySupported(88.2))
			{
				AppendFrequency(stringBuilder, "88.2");
			}
			if (_shortAudioDescriptor.IsFrequencySupported(96.0))
			{
				AppendFrequency(stringBuilder, "96");
			}
			if (_shortAudioDescriptor.IsFrequencySupported(176.4))
			{
				AppendFrequency(stringBuilder, "176.4");
			}
			if (_shortAudioDescriptor.IsFrequencySupported(192.0))
			{
				AppendFrequency(stringBuilder, "192");
			}
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append(" kHz");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The first rate goes in bare and each later one is prefixed with a slash.
		/// </summary>
		private static void AppendFrequency(StringBuilder supportedFrequencies, string valueToAppend)
		{
			if (supportedFrequencies.Length > 0)
			{
				supportedFrequencies.Append(string.Format("/{0}", valueToAppend));
				return;
			}
			supportedFrequencies.Append(valueToAppend);
		}

		/// <summary>
		/// Codes 0 to 15 have fixed names; any other code yields an empty string rather than a
		/// reserved label.
		/// </summary>
		private static string GetAudioFormatDisplayText(int audioFormat)
		{
			switch (audioFormat)
			{
			case 0:
				return "Reserved";
			case 1:
				return "LPCM";
			case 2:
				return "Dolby Digital";
			case 3:
				return "MPEG-1";
			case 4:
				return "MP3";
			case 5:
				return "MPEG-2";
			case 6:
				return "AAC LC";
			case 7:
				return "DTS";
			case 8:
				return "ATRAC";
			case 9:
				return "One Bit Audio";
			case 10:
				return "Dolby Digital Plus";
			case 11:
				return "DTS-HD";
			case 12:
				return "Dolby TrueHD (MAT)";
			case 13:
				return "DST";
			case 14:
				return "WMA Pro";
			case 15:
				return "CXT";
			default:
				return string.Empty;
			}
		}
	}
}
