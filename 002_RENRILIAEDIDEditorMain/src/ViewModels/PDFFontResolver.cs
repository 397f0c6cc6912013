using System;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace RENRILIA.EDIDEditor.Main.ViewModels
{
    /// <summary>
    /// Finds the TrueType file of a font family among the system's fonts for the PDF report, where
    /// PDFsharp's own Windows fonts have none: the family's file (calibri.ttf), else a common sans-serif
    /// font, else the first font found. Bold and italic are simulated.
    /// </summary>
    internal class PDFFontResolver : IFontResolver
    {
        private static readonly string[] FallbackFonts = { "arial", "DejaVuSans", "LiberationSans-Regular" };

        private static readonly string[] FontFolders =
        {
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
            "/usr/share/fonts",
            "/usr/local/share/fonts",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts")
        };

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            var fontFiles = FontFolders.Where(x => !string.IsNullOrEmpty(x) && Directory.Exists(x))
                .SelectMany(x => Directory.EnumerateFiles(x, "*.ttf", SearchOption.AllDirectories)).ToList();
            var fontFile = new[] { familyName.Replace(" ", string.Empty) }.Concat(FallbackFonts)
                .Select(name => fontFiles.FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), name, StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault(x => x != null) ?? fontFiles.FirstOrDefault();
            if (fontFile == null)
            {
                return null;
            }
            var simulations = (bold ? XStyleSimulations.BoldSimulation : XStyleSimulations.None)
                              | (italic ? XStyleSimulations.ItalicSimulation : XStyleSimulations.None);
            return new FontResolverInfo(fontFile, simulations);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }
    }
}
