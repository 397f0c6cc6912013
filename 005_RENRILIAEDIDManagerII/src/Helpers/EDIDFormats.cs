using System;

namespace RENRILIA.EDIDManager.II.Helpers
{
	/// <summary>
	/// Defines common EDID formats. 
	/// </summary>
	public static class EDIDFormats
	{
		/// <summary>
		/// Formats string for base resolution with 4:2:0 support.
		/// </summary>
		/// <param name="Resolution">Base resolution.</param>
		/// <returns>Formatted string.</returns>
		public static string ResolutionYuvSupport(Object Resolution)
		{
			return string.Format("{0} (4:2:0)", Resolution.ToString());
		}
		/// <summary>
		/// Formats string timing string using BaseResolution and Refresh Rate.
		/// </summary>
		/// <param name="Resolution">Base resolution.</param>
		/// <param name="RefreshRate">Refresh Rate.</param>
		/// <returns>Formatted string.</returns>
		public static string Timing(Object Resolution, Object RefreshRate)
		{
			return string.Format("{0} @{1}Hz", Resolution.ToString(), RefreshRate.ToString());
		}

		/// <summary>
		/// Formats string timing string using BaseResolution and Refresh Rate.
		/// </summary>
		/// <param name="HorizontalResolution">Horizontal resolution.</param>
		/// <param name="VerticalResolution">Vertical resolution.</param>
		/// <param name="RefreshRate">Refresh Rate.</param>
		/// <returns>Formatted string.</returns>
		public static string Timing(Object HorizontalResolution, Object VerticalResolution, Object RefreshRate)
		{
			return string.Format("{0}x{1} @{2}Hz", HorizontalResolution.ToString(), VerticalResolution.ToString(), RefreshRate.ToString());
		}

		/// <summary>
		/// Formats string timing string using Horizontal resolution and Refresh Rate.
		/// </summary>
		/// <param name="HorizontalResolution">Horizontal resolution.</param>
		/// <param name="InterlaceType">Vertical resolution.</param>
		/// <param name="RefreshRate">Refresh Rate.</param>
		/// <returns>Formatted string.</returns>
		public static string MonitorDescriptorTiming(Object HorizontalResolution, Object InterlaceType, Object RefreshRate)
		{
			return string.Format("{0}{1} @{2}Hz", HorizontalResolution.ToString(), InterlaceType.ToString(), RefreshRate.ToString());
		}
	}
}
