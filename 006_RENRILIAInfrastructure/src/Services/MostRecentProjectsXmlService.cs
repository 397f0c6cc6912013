/*
 * Keeps a most-recently-used list of strings, newest first and capped at a maximum, stored in an
 * XML file. The constructor loads the file's items and trims them to the maximum. InsertItem moves
 * an item to the front or adds it there, then drops the overflow; RemoveItem deletes one. Both
 * save the whole list and raise ItemAdded or ItemRemoved. Items are matched ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>The most recently used files, newest first.</summary>
    public interface IMostRecentProjectsXmlService
    {
        event Action<string> ItemAdded;

        event Action<string> ItemRemoved;

        IList<string> RecentItems();

        void InsertItem(string item);

        void RemoveItem(string item);
    }

    /// <summary>
    /// Keeps the most recently used items, newest first and at most the given number, in an XML file
    /// under the user's application data (or at the given path).
    /// </summary>
    public class MostRecentProjectsXmlService : IMostRecentProjectsXmlService
    {
        private readonly int _maxItems;
        private readonly string _filePath;
        private readonly List<string> _items;

        public MostRecentProjectsXmlService(int maxItems, string fileName = "MostRecentProjects.xml")
        {
            _maxItems = maxItems;
            _filePath = AppDataPath.Resolve(fileName);
            // A file with more entries than maxItems is trimmed only in memory; the file keeps
            // them until the next save.
            _items = Load(_filePath).Take(maxItems).ToList();
        }

        public event Action<string> ItemAdded;

        public event Action<string> ItemRemoved;

        public IList<string> RecentItems()
        {
            // Returns a copy, so callers cannot change the internal list.
            return _items.ToList();
        }

        /// <summary>Puts the item first; the oldest items beyond the maximum drop out.</summary>
        public void InsertItem(string item)
        {
            if (string.IsNullOrEmpty(item)) { return; }
            // Matching ignores case: inserting "C:\A.xml" while "c:\a.xml" is listed removes the
            // old spelling and puts the new one first.
            var existing = _items.FirstOrDefault(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                _items.Remove(existing);
                // A re-inserted item raises ItemRemoved for its old entry before ItemAdded for the
                // new one.
                ItemRemoved?.Invoke(existing);
            }
            _items.Insert(0, item);
            // E.g. with a maximum of 3 and items B, C, D, inserting A gives A, B, C, D; then D is
            // dropped and reported as removed.
            while (_items.Count > _maxItems)
            {
                var last = _items[_items.Count - 1];
                _items.RemoveAt(_items.Count - 1);
                ItemRemoved?.Invoke(last);
            }
            // The file is written before listeners hear of the change, so a failing save throws
            // before ItemAdded with the in-memory list already changed.
            Save();
            ItemAdded?.Invoke(item);
        }

        public void RemoveItem(string item)
        {
            var existing = _items.FirstOrDefault(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
            // Null and unknown items are ignored and nothing is saved.
            if (existing == null) { return; }
            _items.Remove(existing);
            Save();
            ItemRemoved?.Invoke(existing);
        }

        private void Save()
        {
            // Creates the folder on the first save; an existing folder is left as it is.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            // The whole list is rewritten each time as RecentItems with one Item element per
            // entry, in list order.
            new XElement("RecentItems", _items.Select(i => new XElement("Item", i))).Save(_filePath);
        }

        private static IEnumerable<string> Load(string path)
        {
            if (!File.Exists(path)) { return Enumerable.Empty<string>(); }
            try
            {
                // Empty entries are skipped, and ToList runs the query inside the try so that
                // parse errors are caught here.
                return XElement.Load(path).Elements("Item").Select(e => e.Value).Where(v => v.Length > 0).ToList();
            }
            catch (System.Xml.XmlException)
            {
                // A malformed file gives an empty list instead of failing the constructor, and the
                // next save replaces the file; only XML errors are caught.
                return Enumerable.Empty<string>();
            }
        }
    }
}
