/*
 * Groups preferences into named categories, stores them in an XML file, and drives a full load or
 * save of a program's settings. UserPreferences opens an XmlPreferenceStorage on its file path and
 * then calls Load or Save on each category in turn. Each category pushes its name, reads or writes
 * its items by name, and pops again. Storage tracks the current category element on a stack, so
 * every PushCategory must be matched by a PopCategory. Around the whole pass, Unit.System is
 * switched to US units and then put back, so physical values are always stored in US units.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// A named group of preferences.
    /// </summary>
    public class PreferenceCategory : IPreferenceCategory
    {
        /// <summary>
        /// Kept in insertion order unless Sort is called; the order is the order items are saved
        /// and loaded in.
        /// </summary>
        private readonly List<IPreferenceItem> mItems = new List<IPreferenceItem>();

        public PreferenceCategory(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public bool HasPreferences => mItems.Count > 0;
        public IEnumerable<IPreferenceItem> Preferences => mItems;

        public void AddPreference(IPreferenceItem item, string toolTip = null)
        {
            // A tooltip given here replaces the item's own; without one the item keeps the tooltip
            // it has.
            if (toolTip != null)
                item.ToolTip = toolTip;
            mItems.Add(item);
        }

        public void AddPreference(IPreferenceItem item, bool atBeginning)
        {
            // Inserting at the end is the same as Add, so false appends.
            mItems.Insert(atBeginning ? 0 : mItems.Count, item);
        }

        public void Sort() => mItems.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCulture));

        public void Save(IPreferenceStorage storage)
        {
            storage.PushCategory(Name);
            // Items with null text are skipped because an XAttribute cannot be given a null value.
            foreach (IPreferenceItem item in mItems.Where(i => i.ValueText != null))
                storage.SavePreference(item.Name, item.ValueText);
            storage.PopCategory();
        }

        /// <summary>
        /// Reads each stored value; a missing or invalid value leaves the preference as it is.
        /// </summary>
        public void Load(IPreferenceStorage storage)
        {
            storage.PushCategory(Name);
            foreach (IPreferenceItem item in mItems)
            {
                string text = storage.LoadPreference(item.Name);
                // A name that is not stored gives null and the item is left as it is without a
                // warning; only text that is present but rejected is logged.
                if (text != null && !item.SetValue(text))
                    Log.Warning($"Preference '{Name}/{item.Name}': '{text}' is not a valid value; the current value is kept.");
            }
            storage.PopCategory();
        }

        public void ResetDefaults()
        {
            foreach (IPreferenceItem item in mItems)
                item.ResetDefault();
        }
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// Preferences kept in an XML file: one element per category, holding one element per
    /// preference with its name and value text.
    /// </summary>
    public class XmlPreferenceStorage : IPreferenceStorage
    {
        private readonly string mPath;
        /// <summary>
        /// The whole document in memory: replaced by Open and set to null by Close, so the storage
        /// must be opened again before further use.
        /// </summary>
        private XElement mRoot;
        /// <summary>
        /// Categories entered and not yet left; the top is where preferences are read and written.
        /// </summary>
        private readonly Stack<XElement> mCategories = new Stack<XElement>();
        /// <summary>
        /// Only storage opened for writing is saved to disk by Close.
        /// </summary>
        private bool mWriting;

        public XmlPreferenceStorage(string path)
        {
            mPath = path;
        }

        /// <summary>
        /// Opens for reading (false when there is no readable file) or for writing.
        /// </summary>
        public bool Open(bool readData)
        {
            // Clearing the stack and starting from an empty root means a write replaces the whole
            // file with what the categories save, and anything else that was in the file is
            // dropped.
            mWriting = !readData;
            mCategories.Clear();
            mRoot = new XElement("Preferences");
            if (!readData)
                return true;
            try
            {
                // A missing file is not an error: the caller just keeps every default.
                if (!File.Exists(mPath))
                    return false;
                mRoot = XElement.Load(mPath);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException)
            {
                Log.Warning($"Preferences '{mPath}' could not be read: {e.Message}");
                return false;
            }
        }

        private XElement Current => mCategories.Count > 0 ? mCategories.Peek() : mRoot;

        public void PushCategory(string categoryName)
        {
            // Names are compared exactly, with case. When no category matches, one is created,
            // even when reading; that changes only the in-memory tree, which is never saved in
            // read mode.
            XElement category = Current.Elements("Category").FirstOrDefault(e => (string)e.Attribute("Name") == categoryName);
            if (category == null)
            {
                category = new XElement("Category", new XAttribute("Name", categoryName));
                Current.Add(category);
            }
            mCategories.Push(category);
        }

        /// <summary>
        /// Throws when no category is open, so Push and Pop calls must be balanced.
        /// </summary>
        public void PopCategory() => mCategories.Pop();

        public void SavePreference(string name, string value)
        {
            // Appends without checking for an existing entry; if a name is saved twice in a
            // category, LoadPreference returns the first one.
            Current.Add(new XElement("Preference", new XAttribute("Name", name), new XAttribute("Value", value)));
        }

        public string LoadPreference(string name)
        {
            // Gives null when no element has this name or the element has no Value attribute.
            return (string)Current.Elements("Preference").FirstOrDefault(e => (string)e.Attribute("Name") == name)?.Attribute("Value");
        }

        public void Close()
        {
            if (mWriting)
            {
                // Creates the folder first, since a first save for a product or version has
                // nowhere to write; CreateDirectory does nothing when the folder exists.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(mPath)));
                mRoot.Save(mPath);
            }
            mRoot = null;
        }
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// A program's set of preference categories, saved in the file
    /// RootDirectory/product/majorVersion/storeName.xml.
    /// </summary>
    public class UserPreferences
    {
        /// <summary>
        /// The resolution of pictures printed or copied to the clipboard.
        /// </summary>
        public static readonly PhysicalPreference GraphicPrintResolution = new PhysicalPreference("Graphic Print Resolution", 300.0, ETUnit.UNITLESS_UNIT, 72.0, 1200.0, 0);

        /// <summary>
        /// The folder of every program's preference files (the user's application data by default).
        /// </summary>
        public static string RootDirectory { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        /// <summary>
        /// Loaded and saved in the order the categories were added, which is also their order in
        /// the file.
        /// </summary>
        private readonly List<IPreferenceCategory> mCategories = new List<IPreferenceCategory>();
        private readonly string mProductName;
        private readonly string mMajorVersion;
        private readonly string mStoreName;

        public UserPreferences(string productName, string majorVersion, string storeName)
        {
            mProductName = productName;
            mMajorVersion = majorVersion;
            mStoreName = storeName;
        }

        public IEnumerable<IPreferenceCategory> Categories => mCategories;

        /// <summary>
        /// For product "P", version "3" and store "Settings", this is
        /// RootDirectory\P\3\Settings.xml; changing RootDirectory moves every program's file.
        /// </summary>
        public string FilePath => Path.Combine(RootDirectory, mProductName, mMajorVersion, mStoreName + ".xml");

        public IPreferenceCategory AddCategory(string name)
        {
            var category = new PreferenceCategory(name);
            mCategories.Add(category);
            return category;
        }

        /// <summary>
        /// The file holds its values in US units whatever the display units; the display units
        /// are put back after it is read.
        /// </summary>
        public void Load()
        {
            ETUnitSystem display = Unit.System;
            // Switching to US units before reading makes PhysicalPreference.SetValue read the
            // stored numbers in the units they were saved in.
            Unit.System = ETUnitSystem.US;
            var storage = new XmlPreferenceStorage(FilePath);
            // When the file is missing or unreadable, no category is touched and every preference
            // keeps its current value.
            if (storage.Open(true))
            {
                foreach (IPreferenceCategory category in mCategories)
                    category.Load(storage);
            }
            // Called even after a failed open; in read mode it writes nothing and only releases
            // the document.
            storage.Close();
            Unit.System = display;
        }

        /// <summary>
        /// Writes the values in US units whatever the display units (as Load reads them).
        /// </summary>
        public void Save()
        {
            ETUnitSystem display = Unit.System;
            Unit.System = ETUnitSystem.US;
            var storage = new XmlPreferenceStorage(FilePath);
            // Close is inside the try, so a failure to create the folder or write the file is
            // logged rather than thrown.
            try
            {
                // Opening for writing starts an empty document and always succeeds.
                storage.Open(false);
                foreach (IPreferenceCategory category in mCategories)
                    category.Save(storage);
                storage.Close();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Log.Warning($"Preferences '{FilePath}' could not be saved: {e.Message}");
            }
            // The display units are restored after a successful save and after a logged failure
            // alike.
            Unit.System = display;
        }

        public void ResetDefaults()
        {
            // Only the values in memory change; the file keeps the old values until Save is
            // called.
            foreach (IPreferenceCategory category in mCategories)
                category.ResetDefaults();
        }
    }
}
