/*
 * Describes a video mode by width, height, refresh frequency and interlacing, formats it for
 * display and compares modes by value.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public class Resolution
    {
        private const string InterlaceResolutionDisplayFormat = "{0} x {1}i @{2} Hz";
        private const string ResolutionDisplayFormat = "{0} x {1}p @{2} Hz";

        public int Horizontal { get; set; }
        public int Vertical { get; set; }
        public double Frequency { get; set; }
        public bool IsInterlace { get; set; }

        public Resolution(int horizontal, int vertical, double freq, bool isInterlace)
        {
            Horizontal = horizontal;
            Vertical = vertical;
            Frequency = freq;
            IsInterlace = isInterlace;
        }

        public override string ToString()
        {
            // Whole frequencies print without decimals and others with two. For example, 1920,
            // 1080, 60, progressive gives "1920 x 1080p @60 Hz", while 59.94 interlaced gives
            // "1920 x 1080i @59.94 Hz". Both forms follow the current culture's number format.
            var frequency = Frequency % 1 == 0 ? Frequency.ToString() : Frequency.ToString("F2");
            return string.Format(IsInterlace ? InterlaceResolutionDisplayFormat : ResolutionDisplayFormat, Horizontal, Vertical, frequency);
        }

        public override bool Equals(object obj)
        {
            var otherResolution = obj as Resolution;

            if (otherResolution == null)
            {
                return false;
            }

            // All four properties must match exactly. Frequency is compared as a double, so 59.94
            // and 59.940001 count as different modes.
            if (Horizontal.Equals(otherResolution.Horizontal))
            {
                if (Vertical.Equals(otherResolution.Vertical))
                {
                    if (Frequency.Equals(otherResolution.Frequency))
                    {
                        if (IsInterlace.Equals(otherResolution.IsInterlace))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Built from the same four properties Equals uses, so equal resolutions hash alike.
            // The properties are settable, so changing one after storing the object in a hashed
            // collection changes its hash.
            return Horizontal.GetHashCode() ^ Vertical.GetHashCode() ^ Frequency.GetHashCode() ^ IsInterlace.GetHashCode();
        }
    }
}
