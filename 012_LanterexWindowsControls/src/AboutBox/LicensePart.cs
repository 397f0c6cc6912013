/*
 * One license shown in the AboutBox: its name, the document's bytes and the extension the
 * document is written to disk with when the user opens it.
 */
namespace Lanterex.Windows.Controls.AboutBox
{
    using System.Diagnostics;
    using System.IO;

    public class LicensePart
    {
        public LicensePart(string name, byte[] license, string fileExtension)
        {
            Name = name;
            License = license;
            FileExtension = fileExtension;
        }

        public string Name { get; private set; }

        public byte[] License { get; private set; }

        public string FileExtension { get; private set; }

        /// <summary>Writes the document to the temporary folder and opens it with its program.</summary>
        public void Open()
        {
            var fileName = string.Concat(Path.GetFileNameWithoutExtension(Name), ".", FileExtension.TrimStart('.'));
            var path = Path.Combine(Path.GetTempPath(), fileName);
            File.WriteAllBytes(path, License);
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
