/*
 * Shows a vendor-specific video data block as its IEEE registration identifier and hex payload, in
 * the same way as the audio counterpart, with two additions. The identifier row can carry an
 * organization name for two specific identifiers. A long payload is split across two rows.
 */
using RENRILIA.EDIDEditor.Main.ViewModels.Helpers;
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;
using System.Collections.Generic;
using System.Text;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEAVendorSpecificVideoDataBlockVM : ViewModel, ICEAVendorSpecificVideoDataBlockVM, ICEAVendorSpecificDataBlockVM, IReportRowContent
	{
		private readonly ICEAVendorSpecificVideoDataBlock _vendorSpecificVideoDataBlock;

		private string SectionHeader
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_VendorSpecificVideoDataBlockSectionHeader");
			}
		}

		private string VendorSpecificVideoPayloadLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_VendorSpecificVideoPayloadLabel");
			}
		}

		private string IEEERegIDLabel
		{
			get
			{
				return ResourceLocator.GetResourceString("Fixed_IEEERegIDLabel");
			}
		}

		public CEAVendorSpecificVideoDataBlockVM(ICEAVendorSpecificVideoDataBlock vendorSpecificVideoDataBlock) : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
		{
			_vendorSpecificVideoDataBlock = vendorSpecificVideoDataBlock;
		}

		public string IEEERegistrationIdentifier
		{
			get
			{
				return _vendorSpecificVideoDataBlock.IEEERegID;
			}
		}

		public string Payload
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Each value becomes two uppercase hex digits plus a space before the helper
				// prepares the text for display.
				foreach (int num in _vendorSpecificVideoDataBlock.Payload)
				{
					stringBuilder.Append(string.Format("{0} ", num.ToString("X2")));
				}
				return StringDisplayHelper.GetDisplayString(stringBuilder.ToString());
			}
		}

		/// <summary>
		/// Compares the identifier by exact string equality against two fixed strings and appends
		/// the matching organization name in parentheses. Any other identifier is returned as is.
		/// Equals is called on the identifier, so it must be non-null.
		/// </summary>
		private string IEEERegistrationIdentifierString()
		{
			string text = IEEERegistrationIdentifier;
			if (IEEERegistrationIdentifier.Equals("0x00D046"))
			{
				text += " (Dolby Laboratories, Inc.)";
			}
			if (IEEERegistrationIdentifier.Equals("0x90848B"))
			{
				text += " (HDR10+ Technologies, LLC.)";
			}
			return text;
		}

		public IList<IReportRowVM> GenerateReportRowContent()
		{
			List<IReportRowVM> list = new List<IReportRowVM>
			{
				new TitleIndentedVM(SectionHeader),
				new RowWith2ColumnsIndentedVM(IEEERegIDLabel, IEEERegistrationIdentifierString()),
				new TitleIndentedVM(string.Empty)
			};
			// Payload is rebuilt on every reference here. Its rows are inserted at index 2,
			// between the identifier row and the closing empty title. Text shorter than 60
			// characters takes one row. Otherwise the first 60 characters go on the labeled row
			// and the rest on an unlabeled row below it. For example, 75 characters split into 60
			// and 15, and exactly 60 characters leaves the second row empty.
			if (Payload.Length < 60)
			{
				list.Insert(2, new RowWith2ColumnsIndentedVM(VendorSpecificVideoPayloadLabel, Payload));
			}
			else
			{
				list.Insert(2, new RowWith2ColumnsIndentedVM(VendorSpecificVideoPayloadLabel, Payload.Substring(0, 60)));
				list.Insert(3, new RowWith2ColumnsIndentedVM(string.Empty, Payload.Substring(60, Payload.Length - 60)));
			}
			return list;
		}
	}
}
