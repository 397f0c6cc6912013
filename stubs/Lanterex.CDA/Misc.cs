// Stand-in for the maker's Lanterex.CDA library: the change-log attribute and the EDID archive reader.
using System;
using System.IO;
using System.IO.Compression;

namespace Lanterex.CDA.Attributes
{
    /// <summary>Notes a change to a member: author, date, version and text. An annotation only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ChangeAttribute : Attribute
    {
        public ChangeAttribute(string author, string date, string version, string comment)
        {
            Author = author;
            Date = date;
            Version = version;
            Comment = comment;
        }

        public string Author { get; private set; }
        public string Date { get; private set; }
        public string Version { get; private set; }
        public string Comment { get; private set; }
    }
}

namespace Lanterex.CDA.Compression
{
    /// <summary>Reads a zip archive of EDID files and unpacks it into a folder.</summary>
    public class ReadOnlyEdidZipArchive
    {
        private ZipArchive _archive;

        public void Open(string path)
        {
            _archive = ZipFile.OpenRead(path);
        }

        public void ExtractFiles(string folder)
        {
            Directory.CreateDirectory(folder);
            _archive.ExtractToDirectory(folder, true);
        }

        public void Close()
        {
            _archive?.Dispose();
            _archive = null;
        }
    }
}
