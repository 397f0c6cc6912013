/*
 * Keeps a module's settings as a tree of sections, groups and properties that is read from an XML
 * file once, at construction, and written back whole whenever a value changes. Each level is a
 * ConfigCollection that makes an entry the first time its name is asked for, so reading a setting
 * that was never saved creates it. The service's Save is handed down to every section, group and
 * property, and setting ConfigProperty.Value calls it. Load and ResetToDefaults write StoredValue
 * directly, so they do not start a save for each property. Save writes only properties that hold a
 * stored value, so defaults never reach the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RENRILIA.Infrastructure.Services
{
    /// <summary>A module's user settings: sections of groups of properties.</summary>
    public interface IOpenSaveModuleConfigService
    {
        ConfigCollection<ConfigSection> Sections { get; }

        /// <summary>Sets every property back to its default value.</summary>
        void ResetToDefaults();
    }

    /// <summary>Items by name; an item asked for that is not there yet is made.</summary>
    public class ConfigCollection<T>
    {
        /// <summary>
        /// Keyed with the default string comparer, so names are matched case-sensitively.
        /// </summary>
        private readonly Dictionary<string, T> _items = new Dictionary<string, T>();
        /// <summary>
        /// Called with the name on the first lookup; its result is kept and returned from then on.
        /// </summary>
        private readonly Func<string, T> _create;

        internal ConfigCollection(Func<string, T> create)
        {
            _create = create;
        }

        /// <summary>
        /// Never returns a missing entry; a null name is rejected by the Dictionary with an
        /// ArgumentNullException.
        /// </summary>
        public T this[string name]
        {
            get
            {
                T item;
                if (!_items.TryGetValue(name, out item))
                {
                    item = _create(name);
                    _items[name] = item;
                }
                return item;
            }
        }

        public IEnumerable<T> Items => _items.Values;

        /// <summary>
        /// Gives Save the names that the values alone do not carry.
        /// </summary>
        internal IEnumerable<KeyValuePair<string, T>> Entries => _items;
    }

    public class ConfigSection
    {
        internal ConfigSection(Action save)
        {
            // Every group gets the same save callback, so a change to any property rewrites the
            // whole file.
            Groups = new ConfigCollection<ConfigGroup>(name => new ConfigGroup(save));
        }

        public ConfigCollection<ConfigGroup> Groups { get; private set; }
    }

    public class ConfigGroup
    {
        internal ConfigGroup(Action save)
        {
            Properties = new ConfigCollection<ConfigProperty>(name => new ConfigProperty(save));
        }

        public ConfigCollection<ConfigProperty> Properties { get; private set; }
    }

    /// <summary>A setting: its saved value where one was set, else its default value.</summary>
    public class ConfigProperty
    {
        private readonly Action _save;
        private string _value;

        internal ConfigProperty(Action save)
        {
            _save = save;
        }

        /// <summary>
        /// Held only in memory and never saved; setting it does not call Save.
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// Decides whether Save writes this property to the file.
        /// </summary>
        public bool HasValue => _value != null;

        public object Value
        {
            // A saved value reads back as a string, while a default keeps its own type: with
            // DefaultValue 5 (an int), Value is the int 5; after Value = 7 it is the string "7".
            get { return _value ?? DefaultValue; }
            set
            {
                // The invariant culture keeps numbers the same in every user culture (1.5 is
                // stored as "1.5"). Null clears the stored value back to the default. Every set
                // saves the file, even when the value is unchanged.
                _value = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                _save();
            }
        }

        /// <summary>
        /// Bypasses the save callback.
        /// </summary>
        internal string StoredValue
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Keeps a module's settings in an XML file under the user's application data (or at the given path).
    /// </summary>
    public class OpenSaveModuleConfigService : IOpenSaveModuleConfigService
    {
        private readonly string _filePath;

        public OpenSaveModuleConfigService(string moduleName, string fileName = null)
        {
            // Without a file name the module name is used, e.g. module "Editor" gives
            // "Editor.settings.xml".
            _filePath = AppDataPath.Resolve(fileName ?? moduleName + ".settings.xml");
            Sections = new ConfigCollection<ConfigSection>(name => new ConfigSection(Save));
            // Runs after Sections is set, since Load fills it through its indexer.
            Load();
        }

        public ConfigCollection<ConfigSection> Sections { get; private set; }

        public void ResetToDefaults()
        {
            // Stored values are all cleared first and the file is then written once.
            foreach (var property in Sections.Items.SelectMany(s => s.Groups.Items).SelectMany(g => g.Properties.Items))
            {
                property.StoredValue = null;
            }
            Save();
        }

        private void Load()
        {
            // No file means every property starts at its default.
            if (!File.Exists(_filePath)) { return; }
            XElement root;
            try
            {
                root = XElement.Load(_filePath);
            }
            catch (System.Xml.XmlException)
            {
                // A file that does not parse leaves every property at its default; the file stays
                // as it is until the next save overwrites it.
                return;
            }
            // Reads Section, Group and Property elements, each with a Name attribute, and the
            // property's text as its value; the root element's name is not checked. An element
            // without a Name gives a null key, which the indexer rejects, and only XmlException is
            // caught.
            foreach (var section in root.Elements("Section"))
                foreach (var group in section.Elements("Group"))
                    foreach (var property in group.Elements("Property"))
                    {
                        // Where names repeat, the last element read wins.
                        Sections[(string)section.Attribute("Name")].Groups[(string)group.Attribute("Name")]
                            .Properties[(string)property.Attribute("Name")].StoredValue = property.Value;
                    }
        }

        private void Save()
        {
            // Each save rebuilds the document from the in-memory tree. Sections and groups are
            // written even when none of their properties holds a value.
            var root = new XElement("Settings",
                Sections.Entries.Select(section => new XElement("Section", new XAttribute("Name", section.Key),
                    section.Value.Groups.Entries.Select(group => new XElement("Group", new XAttribute("Name", group.Key),
                        group.Value.Properties.Entries.Where(p => p.Value.HasValue).Select(p =>
                            new XElement("Property", new XAttribute("Name", p.Key), p.Value.StoredValue)))))));
            // Makes the folder where it is missing, so the first save also works.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            root.Save(_filePath);
        }
    }
}
