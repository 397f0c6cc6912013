/*
 * Wraps a short audio descriptor that carries a maximum bitrate, and shows that bitrate in the
 * format-specific column.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEAShortAudioDescriptor2To8VM : CEAShortAudioDescriptorVM, ICEAShortAudioDescriptor2To8VM, ICEAShortAudioDescriptorVM
	{
		private readonly ICEAShortAudioDescriptor2To8 _shortAudioDescriptor2To8;

		public CEAShortAudioDescriptor2To8VM(ICEAShortAudioDescriptor2To8 shortAudioDescriptor2To8) : base(shortAudioDescriptor2To8)
		{
			_shortAudioDescriptor2To8 = shortAudioDescriptor2To8;
		}

		public int MaximumBitrate
		{
			get
			{
				return _shortAudioDescriptor2To8.MaximumBitrate;
			}
		}

		/// <summary>
		/// A bitrate of 42 shows as "42 kbps". Zero or a negative value leaves the column empty.
		/// </summary>
		public override string AudioFormatSpecificData
		{
			get
			{
				if (MaximumBitrate >= 1)
				{
					return string.Format("{0} kbps", MaximumBitrate);
				}
				return string.Empty;
			}
		}
	}
}
