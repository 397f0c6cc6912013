/*
 * Presents the header and display-support flags of one CEA extension block, both as display
 * strings and as report rows. Each property reads straight from the wrapped block on every access,
 * so nothing is cached and the values always reflect the current model. GenerateReportRowContent
 * pairs each label from the resource locator with its value in a fixed order. It opens the section
 * with a title row and closes it with an empty title row that separates it from the next section
 * in the report.
 */
using RENRILIA.EDIDEditor.Main.Properties;
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	internal class CEAHeaderVM : ViewModel, ICEAHeaderVM, IReportRowContent
	{
		/// <summary>
		/// Every public property dereferences this block, so it must be non-null.
		/// </summary>
		private readonly ICEABlock _ceaBlock;

		/// <summary>
		/// Labels are looked up through the view model's resource locator on each access rather
		/// than stored.
		/// </summary>
		private string CEAVersionLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_CEAVersionLabel");
			}
		}

		private string DTDsPresentLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_DTDSPresentLabel");
			}
		}

		private string ITUnderscanLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_ITUnderscanLabel");
			}
		}

		private string BasicAudioLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_BasicAudioLabel");
			}
		}

		private string YUV444Label
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_YUV444Label");
			}
		}

		private string YUV422Label
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_YUV422Label");
			}
		}

		private string NativeDTDsLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_NativeDTDsLabel");
			}
		}

		public CEAHeaderVM(ICEABlock ceaBlock) : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
		{
			_ceaBlock = ceaBlock;
		}

		private string SectionHeader
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_CEAHeaderSectionHeader");
			}
		}

		/// <summary>
		/// The support flags here and in the properties below are turned into display text by the
		/// shared helper, so they all share one wording.
		/// </summary>
		public string BasicAudioSupport
		{
			get
			{
				return StringDisplayHelper.GetSupportedDisplayString(_ceaBlock.DisplaySupport.BasicAudio);
			}
		}

		/// <summary>
		/// The major part is fixed at 1 and the minor part is the header's revision number, so
		/// revision 3 displays as "1.3".
		/// </summary>
		public System.Version CEAVersion
		{
			get
			{
				return new System.Version(1, _ceaBlock.CEAHeader.RevisionNumber);
			}
		}

		public int NumberOfDTDPresent
		{
			get
			{
				return _ceaBlock.DisplaySupport.NumberOfDTDPresent;
			}
		}

		/// <summary>
		/// Reads the block's total native format count, which the report shows under the native
		/// DTDs label.
		/// </summary>
		public int NumberOfNativeDTDs
		{
			get
			{
				return _ceaBlock.DisplaySupport.TotalNumberOfNativeFormats;
			}
		}

		public string UnderscanSupport
		{
			get
			{
				return StringDisplayHelper.GetSupportedDisplayString(_ceaBlock.DisplaySupport.UnderScan);
			}
		}

		public string YUV422Support
		{
			get
			{
				return StringDisplayHelper.GetSupportedDisplayString(_ceaBlock.DisplaySupport.YCbCr422);
			}
		}

		public string YUV444Support
		{
			get
			{
				return StringDisplayHelper.GetSupportedDisplayString(_ceaBlock.DisplaySupport.YCbCr444);
			}
		}

		/// <summary>
		/// The order of this list is the order of the rows in the report. The final empty title is
		/// a spacer after the section.
		/// </summary>
		public IList<IReportRowVM> GenerateReportRowContent()
		{
			return new List<IReportRowVM>
			{
				new TitleIndentedVM(SectionHeader),
				new RowWith2ColumnsIndentedVM(CEAVersionLabel, CEAVersion.ToString()),
				new RowWith2ColumnsIndentedVM(DTDsPresentLabel, NumberOfDTDPresent.ToString()),
				new RowWith2ColumnsIndentedVM(ITUnderscanLabel, UnderscanSupport),
				new RowWith2ColumnsIndentedVM(BasicAudioLabel, BasicAudioSupport),
				new RowWith2ColumnsIndentedVM(YUV444Label, YUV444Support),
				new RowWith2ColumnsIndentedVM(YUV422Label, YUV422Support),
				new RowWith2ColumnsIndentedVM(NativeDTDsLabel, NumberOfNativeDTDs.ToString()),
				new TitleIndentedVM(string.Empty)
			};
		}
	}
}
