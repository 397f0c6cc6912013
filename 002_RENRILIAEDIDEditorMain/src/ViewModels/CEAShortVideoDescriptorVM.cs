/*
 * Turns one short video descriptor into display strings for its resolution, refresh rate, aspect
 * ratio and video identification code. Every property reads the model on each access. FormattedVIC
 * builds on IsNative, so the native marker appears only when the descriptor's native value is
 * exactly 1.
 */
using RENRILIA.EDIDEditor.Main.Properties;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEAShortVideoDescriptorVM : ViewModel, ICEAShortVideoDescriptorVM
	{
		private readonly IShortVideoDescriptor _shortVideoDescriptor;

		public CEAShortVideoDescriptorVM(IShortVideoDescriptor shortVideoDescriptor) : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
		{
			_shortVideoDescriptor = shortVideoDescriptor;
		}

		public string Resolution
		{
			get
			{
				// A 1920 by 1080 progressive format shows as "1920 x 1080p"; an interlaced format
				// gets the "i" suffix instead.
				return string.Format("{0} x {1}{2}", _shortVideoDescriptor.Resolution.Horizontal, _shortVideoDescriptor.Resolution.Vertical, GetResolutionSuffix(_shortVideoDescriptor.Resolution.IsInterlace));
			}
		}

		public string Frequency
		{
			get
			{
				// When the minimum vertical frequency differs from the resolution's frequency,
				// both are shown with the minimum first, as in "@50/60 Hz". Otherwise a single
				// value is shown, such as "@60 Hz".
				if (_shortVideoDescriptor.Resolution.Frequency != _shortVideoDescriptor.MinVerticalFrequency)
				{
					return string.Format("@{0}/{1} Hz", _shortVideoDescriptor.MinVerticalFrequency, _shortVideoDescriptor.Resolution.Frequency);
				}
				return string.Format("@{0} Hz", _shortVideoDescriptor.Resolution.Frequency);
			}
		}

		public string AspectRatio
		{
			get
			{
				return _shortVideoDescriptor.AspectRatio;
			}
		}

		/// <summary>
		/// Any native value other than 1 gives an empty string, and FormattedVIC uses that to
		/// decide whether to add the label.
		/// </summary>
		public string IsNative
		{
			get
			{
				if (_shortVideoDescriptor.Native != 1)
				{
					return string.Empty;
				}
				return ResourceLocator.GetResourceString("Fixed_Native");
			}
		}

		public int VIC
		{
			get
			{
				return _shortVideoDescriptor.VideoIdentificationCode;
			}
		}

		/// <summary>
		/// Code 16 marked native gives "16" followed by the localized native label in parentheses;
		/// unmarked, it gives just "16".
		/// </summary>
		public string FormattedVIC
		{
			get
			{
				if (!string.IsNullOrEmpty(IsNative))
				{
					return string.Format("{0} ({1})", VIC, IsNative);
				}
				return string.Format("{0}", VIC);
			}
		}

		private static string GetResolutionSuffix(bool isInterlaced)
		{
			if (!isInterlaced)
			{
				return "p";
			}
			return "i";
		}
	}
}
