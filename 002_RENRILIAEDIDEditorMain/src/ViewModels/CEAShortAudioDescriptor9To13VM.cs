/*
 * Wraps a short audio descriptor that carries a format-code-dependent value, and exposes that
 * value as text while leaving the format-specific column empty.
 */
using RENRILIA.EDIDEditor.Model;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEAShortAudioDescriptor9To13VM : CEAShortAudioDescriptorVM, ICEAShortAudioDescriptor9To13VM, ICEAShortAudioDescriptorVM
	{
		private ICEAShortAudioDescriptor9To13 _shortAudioDescriptor9To13;

		public CEAShortAudioDescriptor9To13VM(ICEAShortAudioDescriptor9To13 shortAudioDescriptor9To13) : base(shortAudioDescriptor9To13)
		{
			_shortAudioDescriptor9To13 = shortAudioDescriptor9To13;
		}

		public string AudioFormatCodeDependentValue
		{
			get
			{
				return _shortAudioDescriptor9To13.AudioFormatCodeDependentValue.ToString();
			}
		}

		/// <summary>
		/// The column stays empty; the dependent value is only available through
		/// AudioFormatCodeDependentValue.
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
