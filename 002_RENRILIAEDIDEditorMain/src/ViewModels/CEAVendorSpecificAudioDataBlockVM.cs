/*
 * Shows a vendor-specific audio data block as its IEEE registration identifier and its payload in
 * hex. Payload is rebuilt from the model's bytes on each access. GenerateReportRowContent lays out
 * a section title, the identifier row, the payload row and a closing empty title.
 */
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;
using System.Collections.Generic;
using System.Text;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEAVendorSpecificAudioDataBlockVM : ViewModel, ICEAVendorSpecificAudioDataBlockVM, ICEAVendorSpecificDataBlockVM, IReportRowContent
	{
		private readonly ICEAVendorSpecificAudioDataBlock _vendorSpecificAudioDataBlock;

		private string SectionHeader
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_VendorSpecificAudioDataBlockSectionHeader");
			}
		}

		private string VendorSpecificAudioPayloadLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_VendorSpecificAudioPayloadLabel");
			}
		}

		private string IEEERegIDLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_IEEERegIDLabel");
			}
		}

		public CEAVendorSpecificAudioDataBlockVM(ICEAVendorSpecificAudioDataBlock vendorSpecificAudioDataBlock) : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
		{
			_vendorSpecificAudioDataBlock = vendorSpecificAudioDataBlock;
		}

		/// <summary>
		/// Passed through from the model unchanged.
		/// </summary>
		public string IEEERegistrationIdentifier
		{
			get
			{
				return _vendorSpecificAudioDataBlock.IEEERegID;
			}
		}

		public string Payload
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Each value is written as two uppercase hex digits plus a space, so 10 and 255
				// become "0A FF ". The helper then prepares this text for display.
				foreach (int num in _vendorSpecificAudioDataBlock.Payload)
				{
					stringBuilder.Append(string.Format("{0} ", num.ToString("X2")));
				}
				return StringDisplayHelper.GetDisplayString(stringBuilder.ToString());
			}
		}

		public IList<IReportRowVM> GenerateReportRowContent()
		{
			return new List<IReportRowVM>
			{
				new TitleIndentedVM(SectionHeader),
				new RowWith2ColumnsIndentedVM(IEEERegIDLabel, IEEERegistrationIdentifier),
				new RowWith2ColumnsIndentedVM(VendorSpecificAudioPayloadLabel, Payload),
				new TitleIndentedVM(string.Empty)
			};
		}
	}
}
