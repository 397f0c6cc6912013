/*
 * Wraps a linear PCM short audio descriptor and turns its three sample-size flags into one line of
 * text for the format-specific column. GetFormattedBitSupport checks the flags from smallest to
 * largest and AppendBitSupport joins them with slashes, so the order in the output is fixed. When
 * no flag is set, AudioFormatSpecificData replaces the empty result with a localized no-support
 * message.
 */
using RENRILIA.EDIDEditor.Model;
using System.Text;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEAShortAudioDescriptorLpcmVM : CEAShortAudioDescriptorVM, ICEAShortAudioDescriptorLpcmVM, ICEAShortAudioDescriptorVM
	{
		private readonly ICEAShortAudioDescriptorLPCM _shortAudioDescriptorLPCM;

		public CEAShortAudioDescriptorLpcmVM(ICEAShortAudioDescriptorLPCM shortAudioDescriptorLPCM) : base(shortAudioDescriptorLPCM)
		{
			_shortAudioDescriptorLPCM = shortAudioDescriptorLPCM;
		}

		public bool Is16BitSupported
		{
			get
			{
				return _shortAudioDescriptorLPCM.Is16BitSupported;
			}
		}

		public bool Is20BitSupported
		{
			get
			{
				return _shortAudioDescriptorLPCM.Is20BitSupported;
			}
		}

		public bool Is24BitSupported
		{
			get
			{
				return _shortAudioDescriptorLPCM.Is24BitSupported;
			}
		}

		public override string AudioFormatSpecificData
		{
			get
			{
				string formattedBitSupport = GetFormattedBitSupport();
				if (!string.IsNullOrEmpty(formattedBitSupport))
				{
					return formattedBitSupport;
				}
				return ResourceLocator.GetResourceString("Fixed_NoBitSupport");
			}
		}

		/// <summary>
		/// With 16 and 24 set, the builder holds "16", then "16/24", then "16/24 bit". The unit is
		/// added only when something was appended, so an empty result stays empty for the caller to
		/// detect.
		/// </summary>
		private string GetFormattedBitSupport()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (Is16BitSupported)
			{
				AppendBitSupport(stringBuilder, "16");
			}
			if (Is20BitSupported)
			{
				AppendBitSupport(stringBuilder, "20");
			}
			if (Is24BitSupported)
			{
				AppendBitSupport(stringBuilder, "24");
			}
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append(" bit");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The first value goes in bare and each later one is prefixed with a slash.
		/// </summary>
		private static void AppendBitSupport(StringBuilder stringBuilder, string valueToAppend)
		{
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append(string.Format("/{0}", valueToAppend));
				return;
			}
			stringBuilder.Append(valueToAppend);
		}
	}
}
