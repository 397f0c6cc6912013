/*
 * A placeholder EDID view model for when no EDID data is present: every property returns an empty,
 * zero or " - " value, it reports itself unreadable and not a file, and the constructor marks it
 * as null.
 */
namespace RENRILIA.EDIDManager.II.VMs.EDID_File
{
	using System.Collections.Generic;

	using RENRILIA.EDIDManager.II.Contracts;
	using Lanterex.Windows.Resources.Properties;

	public class EmptyEDIDFileVM : BaseEDIDFileVM
	{
		public override string	FilePath => string.Empty;
		public override string	FileName => string.Empty;

		public override bool	IsUnreadable => true;
		
		public override string	VideoFormatToString => " - ";
		public override string	AudioFormatToString => ResourceLocator.GetResourceString( "Fixed_None" );
		public override double	RefreshRate => 0.0;
		public override string	RefreshRateToString => " - ";
		public override string	DeviceResolution => " - ";
		public override string	Resolution => DeviceResolution;
		public override string	ResolutionVideoString => " - ";
		public override int		HorizontalResolution => 0;
		public override int		VerticalResolution => 0;
		public override string	TimingsToString => " - ";

		/// <summary>
		/// A new empty list is built on every read, so enumerating it yields no timings.
		/// </summary>
		public override IEnumerable<IEDIDTiming>	AllTimings => new List<IEDIDTiming>();
		public override int		DesciptorOneAudioMaxChannel => 0;
		public override int		DesciptorTwoAudioMaxChannel => 0;
		public override int		TotatDescriptors => 0;
		public override bool	IsInterlaced => false;

		public override string	ManufactureName => ResourceManagerService.Instance.GetResourceString( "Fixed_NotApplicable" );
		public override bool	IsFile => false;

		public override int		EDIDBufferSize => 0;
		public override byte[]	EDIDBuffer => new byte[0];

		public EmptyEDIDFileVM()
		{
			IsNull = true;
			IsAudioAvailable = false;
			// Adds a 0.0 entry that matches the RefreshRate override.
			RefreshRates.Add( 0.0 );
		}

		private bool IsEqual(EmptyEDIDFileVM edid)
		{
			// Casting to object makes the null test a reference check that skips any overloaded
			// ==. Because the constructor sets IsNull true, two instances compare equal unless
			// IsNull is changed later.
			return (object)edid != null && edid.IsNull == IsNull;
		}
		public override bool Equals(object obj)
		{
			// The as cast yields null for any other type, so Equals returns false for it.
			return IsEqual(obj as EmptyEDIDFileVM);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
