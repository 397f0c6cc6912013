// Stand-in for the maker's EDID library (Lanterex.EDIDLib): the CTA-861 video identification codes (VIC 1-127, 193-219).
using System;
using System.Text.RegularExpressions;

namespace Lanterex.EDIDLib
{
    public static class VideoCodes
    {
        // Active pixels, scan (p/i), field rate and picture aspect ratio of each VIC, in VIC order.
        private const string Low =
            "640x480p60/4:3 720x480p60/4:3 720x480p60/16:9 1280x720p60/16:9 1920x1080i60/16:9 1440x480i60/4:3 1440x480i60/16:9 1440x240p60/4:3 " +
            "1440x240p60/16:9 2880x480i60/4:3 2880x480i60/16:9 2880x240p60/4:3 2880x240p60/16:9 1440x480p60/4:3 1440x480p60/16:9 1920x1080p60/16:9 " +
            "720x576p50/4:3 720x576p50/16:9 1280x720p50/16:9 1920x1080i50/16:9 1440x576i50/4:3 1440x576i50/16:9 1440x288p50/4:3 1440x288p50/16:9 " +
            "2880x576i50/4:3 2880x576i50/16:9 2880x288p50/4:3 2880x288p50/16:9 1440x576p50/4:3 1440x576p50/16:9 1920x1080p50/16:9 1920x1080p24/16:9 " +
            "1920x1080p25/16:9 1920x1080p30/16:9 2880x480p60/4:3 2880x480p60/16:9 2880x576p50/4:3 2880x576p50/16:9 1920x1080i50/16:9 1920x1080i100/16:9 " +
            "1280x720p100/16:9 720x576p100/4:3 720x576p100/16:9 1440x576i100/4:3 1440x576i100/16:9 1920x1080i120/16:9 1280x720p120/16:9 720x480p120/4:3 " +
            "720x480p120/16:9 1440x480i120/4:3 1440x480i120/16:9 720x576p200/4:3 720x576p200/16:9 1440x576i200/4:3 1440x576i200/16:9 720x480p240/4:3 " +
            "720x480p240/16:9 1440x480i240/4:3 1440x480i240/16:9 1280x720p24/16:9 1280x720p25/16:9 1280x720p30/16:9 1920x1080p120/16:9 1920x1080p100/16:9 " +
            "1280x720p24/64:27 1280x720p25/64:27 1280x720p30/64:27 1280x720p50/64:27 1280x720p60/64:27 1280x720p100/64:27 1280x720p120/64:27 " +
            "1920x1080p24/64:27 1920x1080p25/64:27 1920x1080p30/64:27 1920x1080p50/64:27 1920x1080p60/64:27 1920x1080p100/64:27 1920x1080p120/64:27 " +
            "1680x720p24/64:27 1680x720p25/64:27 1680x720p30/64:27 1680x720p50/64:27 1680x720p60/64:27 1680x720p100/64:27 1680x720p120/64:27 " +
            "2560x1080p24/64:27 2560x1080p25/64:27 2560x1080p30/64:27 2560x1080p50/64:27 2560x1080p60/64:27 2560x1080p100/64:27 2560x1080p120/64:27 " +
            "3840x2160p24/16:9 3840x2160p25/16:9 3840x2160p30/16:9 3840x2160p50/16:9 3840x2160p60/16:9 " +
            "4096x2160p24/256:135 4096x2160p25/256:135 4096x2160p30/256:135 4096x2160p50/256:135 4096x2160p60/256:135 " +
            "3840x2160p24/64:27 3840x2160p25/64:27 3840x2160p30/64:27 3840x2160p50/64:27 3840x2160p60/64:27 " +
            "1280x720p48/16:9 1280x720p48/64:27 1680x720p48/64:27 1920x1080p48/16:9 1920x1080p48/64:27 2560x1080p48/64:27 3840x2160p48/16:9 " +
            "4096x2160p48/256:135 3840x2160p48/64:27 3840x2160p100/16:9 3840x2160p120/16:9 3840x2160p100/64:27 3840x2160p120/64:27 " +
            "5120x2160p24/64:27 5120x2160p25/64:27 5120x2160p30/64:27 5120x2160p48/64:27 5120x2160p50/64:27 5120x2160p60/64:27 5120x2160p100/64:27";
        private const string High = // from VIC 193
            "5120x2160p120/64:27 7680x4320p24/16:9 7680x4320p25/16:9 7680x4320p30/16:9 7680x4320p48/16:9 7680x4320p50/16:9 7680x4320p60/16:9 " +
            "7680x4320p100/16:9 7680x4320p120/16:9 7680x4320p24/64:27 7680x4320p25/64:27 7680x4320p30/64:27 7680x4320p48/64:27 7680x4320p50/64:27 " +
            "7680x4320p60/64:27 7680x4320p100/64:27 7680x4320p120/64:27 10240x4320p24/64:27 10240x4320p25/64:27 10240x4320p30/64:27 10240x4320p48/64:27 " +
            "10240x4320p50/64:27 10240x4320p60/64:27 10240x4320p100/64:27 10240x4320p120/64:27 4096x2160p100/256:135 4096x2160p120/256:135";

        private static readonly string[] LowCodes = Low.Split(' ');
        private static readonly string[] HighCodes = High.Split(' ');

        /// <summary>The format of a VIC (all zero for a reserved code). Rates that have a 1000/1001 variant report it as the minimum.</summary>
        public static ISummaryTimings Timings(int vic)
        {
            string code = vic >= 1 && vic <= LowCodes.Length ? LowCodes[vic - 1]
                : vic >= 193 && vic < 193 + HighCodes.Length ? HighCodes[vic - 193] : null;
            if (code == null)
                return new SummaryTimings(0, 0, 0, false, 0, "");
            var m = Regex.Match(code, @"(\d+)x(\d+)([pi])(\d+)/(\S+)");
            int rate = int.Parse(m.Groups[4].Value);
            bool ntsc = rate % 6 == 0 && rate != 72;
            return new SummaryTimings(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), rate, m.Groups[3].Value == "i",
                ntsc ? Math.Round(rate * 1000 / 1001.0, 2) : rate, m.Groups[5].Value);
        }

        public static string Describe(ISummaryTimings t) =>
            t.HorizontalResolution == 0 ? "Reserved"
            : $"{t.HorizontalResolution}x{t.VerticalResolution}{(t.IsInterlaced ? "i" : "p")} @ {t.VerticalFrequency}Hz {t.AspectRatio}";
    }
}
