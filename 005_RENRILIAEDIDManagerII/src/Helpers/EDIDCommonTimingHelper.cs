using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RENRILIA.EDIDManager.II.Classes;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.VMs;
using Lanterex.EDIDLib;

namespace RENRILIA.EDIDManager.II.Helpers
{
	/// <summary>
	/// Various helpers used for the creation of EDIDs for Common timings.
	/// </summary>
	public static class EDIDCommonTimingHelper
	{
		/// <summary>
		/// Generates an EDID for common timings.
		/// </summary>
		/// <param name="edidTiming">The timing for generating EDID.</param>
		/// <returns>A new instance of <see cref="EDIDVM"/>.</returns>
		internal static IEDIDVM CreateEdidForCommonTiming(IEDIDTiming edidTiming)
		{
			if (edidTiming is EDIDTiming timing)
			{
				Lanterex.EDIDLib.eSummaryVideoFormat videoFormat = timing.ResolutionData.IsHDTVResolution ? Lanterex.EDIDLib.eSummaryVideoFormat.EDID_VIDEO_HDMI : Lanterex.EDIDLib.eSummaryVideoFormat.EDID_VIDEO_NONE;

				return new EDIDVM(timing.ResolutionData.HorizontalResolution, timing.ResolutionData.VerticalResolution, timing.RefreshRateData.RefreshRates, Lanterex.EDIDLib.eSummaryAudioFormat.EDID_None, videoFormat, timing.ResolutionData.IsInterlaced, timing.ResolutionData.IsHDTVResolution, timing.ResolutionData.IsYUV420Supported);
			}

			throw new InvalidOperationException("CreateEdidForCommonTiming should pass EDIDTiming instance as an argument.");
		}

		/// <summary>
		/// Generates an EDID for common timings.
		/// </summary>
		/// <param name="timingString">The timing string for generating EDID.</param>
		/// <returns>A new instance of <see cref="EDIDVM"/>.</returns>
		internal static IEDIDVM CreateEdidForCommonTiming(string timingString)
		{
			if (IsHdtv(timingString))
			{
				return GetEdidForHdtvTiming(timingString);
			}
			else
			{
				return GetEdidForNonHdtvTiming(timingString);
			}
		}

		/// <summary>
		/// Create an EDID using HDTV resolutions for common timings.
		/// </summary>
		/// <param name="timingString">The timing to base the EDID on.</param>
		/// <returns>A new instance of <see cref="EdidVM"/>.</returns>
		private static IEDIDVM GetEdidForHdtvTiming(string timingString)
		{
			try
			{
				// Parse the object
				string[] splitTimings = timingString.Split(' ', '@');
				string hdtvResolution = splitTimings.Length >= 1 ? splitTimings[0] : string.Empty;
				string resolution = (EdidManagerGlobal.HDTVResolutions as System.Collections.Generic.IDictionary<string, string>)?.FirstOrDefault(x => hdtvResolution.Contains(x.Value)).Key;
				string[] resolutionInformation = resolution?.Split('x') ?? new[] { "0", "0" };
				int horizontalResolution = Convert.ToInt32(resolutionInformation[0]);
				int verticalResolution = Convert.ToInt32(resolutionInformation[1]);
				string refreshInformation = splitTimings.Length >= 3 ? splitTimings[2] : string.Empty;
				double refreshRate = Convert.ToDouble(refreshInformation.Remove(refreshInformation.Length - 2), new CultureInfo("en-US"));
				var refreshRates = new List<double> { refreshRate };

				var edid = new EDIDVM(horizontalResolution, verticalResolution, refreshRates, Lanterex.EDIDLib.eSummaryAudioFormat.EDID_None, Lanterex.EDIDLib.eSummaryVideoFormat.EDID_VIDEO_HDMI, IsInterlaced(timingString), true, IsYuv420Supported(timingString));
				return edid;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				return null;
			}
		}

		/// <summary>
		/// Create an EDID for non-HDTV common timings.
		/// </summary>
		/// <param name="timingString">The timing to base the EDID on.</param>
		/// <returns>A new instance of <see cref="EdidVM"/>.</returns>
		private static IEDIDVM GetEdidForNonHdtvTiming(string timingString)
		{
			// Parse the object
			try
			{
				string[] splitTimings = timingString.Split('x', ' ', '@');
				int horizontalResolution = splitTimings.Length != 0 ? Convert.ToInt32(splitTimings[0]) : 0;
				int verticalResolution = splitTimings.Length > 1 ? Convert.ToInt32(splitTimings[1]) : 0;
				string refreshString = splitTimings.Length > 3 ? splitTimings[3] : splitTimings.Length > 2 ? splitTimings[2] : "0.0";
				double refreshRate = refreshString != "NAHz" ? Convert.ToDouble(refreshString.Remove(refreshString.Length - 2), new CultureInfo("en-US")) : 0.0;
				var refreshRates = new List<double> { refreshRate };

				var edid = new EDIDVM(horizontalResolution, verticalResolution, refreshRates, Lanterex.EDIDLib.eSummaryAudioFormat.EDID_None, Lanterex.EDIDLib.eSummaryVideoFormat.EDID_VIDEO_NONE, IsInterlaced(timingString), false, IsYuv420Supported(timingString));
				return edid;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				return null;
			}
		}

		/// <summary>
		/// Determines if the timing represents HDTV timings.
		/// </summary>
		/// <param name="timingString">The timing to parse.</param>
		/// <returns>If the timing represents HDTV timings.</returns>
		private static bool IsHdtv(string timingString)
		{
			int index = 0;

			foreach (char c in timingString.ToCharArray())
			{
				index += 1;

				if (index <= 6 && c == 'p')
				{
					return true;
				}

				switch (c)
				{
					case 'i':
					case 'k':
					case 'K': return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines if the timing is interlaced.
		/// </summary>
		/// <param name="timingString">The timing to parse.</param>
		/// <returns>If the timing is interlaced.</returns>
		private static bool IsInterlaced(string timingString)
		{
			int index = 0;

			foreach (char c in timingString.ToCharArray())
			{
				index += 1;

				if (index > 6)
				{
					break;
				}

				if (c == 'i')
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines if the timing is YUV 4:2:0 supported.
		/// </summary>
		/// <param name="timingString">The timing to parse.</param>
		/// <returns>If the timing is YUV 4:2:0 supported.</returns>
		private static bool IsYuv420Supported(string timingString)
		{
			return false;
		}
	}
}
