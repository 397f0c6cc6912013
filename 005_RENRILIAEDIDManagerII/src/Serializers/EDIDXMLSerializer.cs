/*
 * Serialize writes one element per EDID, holding its file path as an attribute and its bytes as
 * Base64 text, and replaces the whole file each time. Deserialize reads them back. It prefers the
 * file at the stored path while that file's bytes still match, and otherwise rebuilds the EDID
 * from the stored bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.Serializers;
using RENRILIA.EDIDManager.II.Factory;
using RENRILIA.EDIDManager.II.VMs.EDID_File;

namespace RENRILIA.EDIDManager.II.Serializers
{
    /// <summary>
    /// Keeps a list of EDIDs (the favourite EDIDs) in an XML file: the path of each EDID file and its bytes,
    /// so that an EDID whose file is gone is still read back.
    /// </summary>
    public class EDIDXMLSerializer : IEDIDXMLSerializer
    {
        private const string RootElement = "FavoriteEDIDs";
        private const string EDIDElement = "EDID";
        private const string PathAttribute = "Path";

        private readonly string _filePath;

        public EDIDXMLSerializer(string filePath)
        {
            _filePath = filePath;
        }

        public void Serialize(IList<IEDIDFileVM> favoriteEDIDs)
        {
            // A null list writes an empty root element; null entries and empty EDIDs are left out,
            // and a null path is written as an empty attribute.
            var root = new XElement(RootElement,
                (favoriteEDIDs ?? new List<IEDIDFileVM>())
                    .Where(edid => edid != null && !(edid is EmptyEDIDFileVM))
                    .Select(edid => new XElement(EDIDElement,
                        new XAttribute(PathAttribute, edid.FilePath ?? string.Empty),
                        Convert.ToBase64String(edid.EDIDBuffer))));

            // The containing folder is created first, so that saving into a folder that doesn't
            // exist yet succeeds.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            new XDocument(root).Save(_filePath);
        }

        public IEnumerable<IEDIDFileVM> Deserialize()
        {
            var edids = new List<IEDIDFileVM>();

            if (!File.Exists(_filePath))
            {
                return edids;
            }

            foreach (var element in XDocument.Load(_filePath).Root?.Elements(EDIDElement) ?? Enumerable.Empty<XElement>())
            {
                string path = (string)element.Attribute(PathAttribute);
                // Text that isn't valid Base64 throws here and ends the whole read, since nothing
                // in this method catches it.
                byte[] edidBuffer = Convert.FromBase64String(element.Value);

                IEDIDFileVM edid = EDIDVMFactory.CreateEDIDVM(path);
                // The path wins only when reading it gives an EDID with identical bytes; a deleted
                // or edited file falls back to the stored bytes, and an entry that yields an EDID
                // neither way is dropped.
                if (edid is EmptyEDIDFileVM || !edid.EDIDBuffer.SequenceEqual(edidBuffer))
                {
                    edid = EDIDVMFactory.CreateEDIDVM(edidBuffer);
                }

                if (!(edid is EmptyEDIDFileVM))
                {
                    edids.Add(edid);
                }
            }

            return edids;
        }

        public void Dispose()
        {
        }
    }
}
