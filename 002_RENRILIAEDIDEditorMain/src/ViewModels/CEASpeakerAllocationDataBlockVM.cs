/*
 * Describes which speaker positions a speaker allocation data block supports, both as a header
 * with a channel count and as a map from label to description. GetSpeakerAllocationCount and
 * InitializeSpeakerChannelsSupported test the same eleven channel flags in the same order. One
 * adds to a count and the other adds a map entry. The map is built on first access to
 * SpeakerChannelsSupported and then cached, while Header recomputes the count on each call.
 * GenerateReportRowContent puts the header first, then one two-column row per map entry, then an
 * empty title row as a spacer.
 */
using RENRILIA.EDIDEditor.Model;
using RENRILIA.Infrastructure.ViewModels;
using System.Collections.Generic;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
	public class CEASpeakerAllocationDataBlockVM : ViewModel, ICEASpeakerAllocationDataBlockVM, IReportRowContent
	{
		private readonly ICEASpeakerAllocationDataBlock _speakerAllocationDataBlock;

		/// <summary>
		/// Null until SpeakerChannelsSupported is first read. After that it keeps the map as built
		/// at that moment, even if the block's flags change later.
		/// </summary>
		private IDictionary<string, string> _speakerChannelsSupported;

		public CEASpeakerAllocationDataBlockVM(ICEASpeakerAllocationDataBlock speakerAllocationDataBlock) : base(Infrastructure.Resources.ResourceLocatorDefault.Instance)
		{
			_speakerAllocationDataBlock = speakerAllocationDataBlock;
		}

		private string Header
		{
			get
			{
				// The count is formatted with one decimal place, so front left/right, LFE and
				// front center give "(3.1)".
				return string.Format("{0} ({1:N1})", ResourceLocator.GetResourceString("Fixed_SpeakerAllocationBlockHeader"), GetSpeakerAllocationCount());
			}
		}

		public IDictionary<string, string> SpeakerChannelsSupported
		{
			get
			{
				return _speakerChannelsSupported ?? (_speakerChannelsSupported = InitializeSpeakerChannelsSupported());
			}
		}

		public IList<IReportRowVM> GenerateReportRowContent()
		{
			List<IReportRowVM> list = new List<IReportRowVM>();
			list.Add(new TitleIndentedVM(Header));
			// Each map entry becomes one row, with the short position name in the first column and
			// its description in the second.
			foreach (KeyValuePair<string, string> keyValuePair in SpeakerChannelsSupported)
			{
				list.Add(new RowWith2ColumnsIndentedVM(keyValuePair.Key, keyValuePair.Value));
			}
			list.Add(new TitleIndentedVM(string.Empty));
			return list;
		}

		/// <summary>
		/// Each pair adds 2, each single position adds 1, and LFE adds only 0.1, so it shows up in
		/// the decimal. With all eleven flags set the sum is 16.1; with none it is 0.
		/// </summary>
		private double GetSpeakerAllocationCount()
		{
			double num = 0.0;
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLFR))
			{
				num += 2.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.LFE))
			{
				num += 0.1;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FC))
			{
				num += 1.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RLRR))
			{
				num += 2.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RC))
			{
				num += 1.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLCFRC))
			{
				num += 2.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RLCRRC))
			{
				num += 2.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLWFRW))
			{
				num += 2.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLHFRH))
			{
				num += 2.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.TC))
			{
				num += 1.0;
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FCH))
			{
				num += 1.0;
			}
			return num;
		}

		/// <summary>
		/// Keys are fixed short position names and values are localized descriptions. Each flag is
		/// tested once, so no key is added twice. With no flags set, the map holds a single
		/// not-applicable entry with an empty value, so the report still shows one row.
		/// </summary>
		private IDictionary<string, string> InitializeSpeakerChannelsSupported()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLFR))
			{
				dictionary.Add("FL/FR", ResourceLocator.GetResourceString("Fixed_FrontLeftFrontRight"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.LFE))
			{
				dictionary.Add("LFE", ResourceLocator.GetResourceString("Fixed_LowFrequencyEffect"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FC))
			{
				dictionary.Add("FC", ResourceLocator.GetResourceString("Fixed_FrontCenter"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RLRR))
			{
				dictionary.Add("RL/RR", ResourceLocator.GetResourceString("Fixed_RearLeftRearRight"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RC))
			{
				dictionary.Add("RC", ResourceLocator.GetResourceString("Fixed_RearCenter"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLCFRC))
			{
				dictionary.Add("FLC/FRC", ResourceLocator.GetResourceString("Fixed_FrontLeftCenterFrontRightCenter"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.RLCRRC))
			{
				dictionary.Add("RLC/RRC", ResourceLocator.GetResourceString("Fixed_RearLeftCenterRearRightCenter"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLWFRW))
			{
				dictionary.Add("FLW/FRW", ResourceLocator.GetResourceString("Fixed_FrontLeftWideFrontRightWide"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FLHFRH))
			{
				dictionary.Add("FLH/FRH", ResourceLocator.GetResourceString("Fixed_FrontLeftHighFrontRightHigh"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.TC))
			{
				dictionary.Add("TC", ResourceLocator.GetResourceString("Fixed_TopCenter"));
			}
			if (_speakerAllocationDataBlock.IsChannelSupported(SpeakerAllocationChannel.FCH))
			{
				dictionary.Add("FCH", ResourceLocator.GetResourceString("Fixed_FrontCenterHigh"));
			}
			if (dictionary.Count == 0)
			{
				dictionary.Add(ResourceLocator.GetResourceString("Fixed_NotApplicable"), string.Empty);
			}
			return dictionary;
		}
	}
}
