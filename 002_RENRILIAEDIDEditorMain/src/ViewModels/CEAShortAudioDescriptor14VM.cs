/*
 * Wraps a short audio descriptor that carries a profile and a reserved value, and exposes both as
 * text alongside what the shared base view model provides.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEAShortAudioDescriptor14VM : CEAShortAudioDescriptorVM, ICEAShortAudioDescriptor14VM, ICEAShortAudioDescriptorVM
	{
		private readonly ICEAShortAudioDescriptor14 _shortAudioDescriptor14;

		public CEAShortAudioDescriptor14VM(ICEAShortAudioDescriptor14 shortAudioDescriptor14) : base(shortAudioDescriptor14)
		{
			_shortAudioDescriptor14 = shortAudioDescriptor14;
		}

		public string Profile
		{
			get
			{
				return _shortAudioDescriptor14.Profile.ToString();
			}
		}

		public string Reserved
		{
			get
			{
				return _shortAudioDescriptor14.Reserved.ToString();
			}
		}

		/// <summary>
		/// Leaves the format-specific column empty for this descriptor, since Profile and Reserved
		/// are exposed separately.
		/// </summary>
		public override string AudioFormatSpecificData
		{
			get
			{
				return string.Empty;
			}
		}
	}
}
