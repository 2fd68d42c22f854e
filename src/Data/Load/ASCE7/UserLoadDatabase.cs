using IXRARIX.Core.Licensing;
using IXRARIX.Core.Utility;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FI = System.IO.FileInfo;

namespace IXRARIX.Data.Load.ASCE7
{
    /// <summary>
    /// Singleton library of user-defined loads, filled only from the user data file and written
    /// back in full after every successful add or delete.
    /// </summary>
    public class UserLoadDatabase : BaseDatabase
    {
        private readonly List<UserLoad> mLoads;
        private FI mDataPath;

        private static UserLoadDatabase mDB;
        public static UserLoadDatabase DB
        {
            get
            {
                // Asserts only; there is no lazy creation, so LoadDatabase must run before any use
                // of DB.
                Debugging.AssertObject(mDB, "Must load User Load database before using them.");
                return mDB;
            }
        }

        private UserLoadDatabase() : base("User Loads")
        {
            mLoads = new List<UserLoad>();
            mDataPath = null;
        }

        public static System.Collections.Generic.IReadOnlyList<BaseDataError> LoadDatabase()
        {
            // Loading twice is a programming error; the instance is created once per process.
            Debugging.AssertCondition(mDB == null, "User Loads have already been loaded.");

            mDB = new UserLoadDatabase();
            return mDB.ReadDatabase();
        }

        /// <summary>
        /// Errors while reading user loads are deliberately ignored here, so they never force the
        /// application to close.
        /// </summary>
        protected override void SetNeedToClose(IEnumerable<BaseDataError> errors) { }

        protected override void SetData(bool user, XElement xdata, FI fileInfo)
        {
            // Only the user-level file carries loads; calls for the non-user level add nothing.
            if (!user) return;

            mDataPath = fileInfo;
            bool isLegacyFormat = UserLoad.IsLegacyFormat(xdata);

            // Distinct drops repeated entries from the file using UserLoad's own equality, so a
            // duplicated node loads once.
            mLoads.AddRange(xdata.Elements("UserLoad").Select(l => new UserLoad(l, isLegacyFormat)).Distinct());
        }

        protected override List<BaseDataError> ReadDatabase(bool user)
        {
            // The non-user level has no load file, so it reports no errors and is never read.
            if (!user) return new List<BaseDataError>();

            var errors = base.ReadDatabase(true);

            // When no file was found, a default path is still set so the first save creates
            // UserLoads.xml; without it SaveChanges would silently skip writing.
            if (mDataPath == null)
            {
                mDataPath = new FI(GetDirectory(true).FullName + "//UserLoads.xml");
            }

            return errors;
        }

        #region Public Interface

        /// <summary>
        /// -- See comment on base class
        /// </summary>
        public override int ItemCount => mLoads.Count;

        public IReadOnlyList<UserLoad> AllLoads => mLoads;

        /// <summary>
        /// Each access runs a new query over the list, so the result reflects the library at that
        /// moment.
        /// </summary>
        public IReadOnlyList<UserLoad> DeadLoads => mLoads.Where(l => l.Source == LoadSource.Dead_Loads).Execute();
        public IReadOnlyList<UserLoad> LiveLoads => mLoads.Where(l => l.Source == LoadSource.Live_Loads).Execute();

        public IReadOnlyList<UserLoad> LoadsBySource(LoadSource ls) => mLoads.Where(l => l.Source == ls).Execute();

        public UserLoad FindLoadByName(UserLoad load) => FindLoadByName(load.Source, load.Name);
        /// <summary>
        /// Names match case-insensitively under the current culture and only within one source, so
        /// a dead and a live load may share a name.
        /// </summary>
        public UserLoad FindLoadByName(LoadSource loadSource, string loadName) =>
            mLoads.FirstOrDefault(l => l.Source == loadSource && string.Equals(l.Name, loadName, System.StringComparison.CurrentCultureIgnoreCase));

        /// <summary>
        /// If there are no issues with the user load, add it to the database.
        /// </summary>
        /// <param name="load"></param>
        /// <returns>Null if the load is able to be added</returns>
        public string AddLoad(UserLoad load)
        {
            // The name check runs first; if the user agrees, the old load is deleted and saved
            // before the definition check, so declining later still leaves the old load removed.
            var result = ReplaceExisting(load);
            if (result != null) return result;

            result = CanAdd(load);
            if (result != null) return result;

            mLoads.Add(load);
            SaveChanges();
            return null;
        }

        /// <summary>
        /// Delete the user load from the database.
        /// </summary>
        /// <param name="load"></param>
        /// <returns>False if the user load was NOT successfully deleted from the list.</returns>
        public bool DeleteLoad(UserLoad load)
        {
            // Uses the == operator, so removal follows whatever equality UserLoad defines rather
            // than only reference identity.
            if (mLoads.RemoveAll(l => l == load) > 0)
            {
                SaveChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// If there is already a load with the same name as the provided load, ask the user if the old one should be removed.
        /// </summary>
        /// <param name="load"></param>
        /// <returns>Null if the provided load can be added</returns>
        private string ReplaceExisting(UserLoad load)
        {
            var existingEquiv = FindLoadByName(load);

            if (existingEquiv == null) return null;

            if (!MessageBoxLink.AskYesOrNo("A load with this name already exists. Would you like to replace it?", Product.Information.Name))
                return "Please change the name or delete the corresponding load before adding a load with the same name.";

            if (DeleteLoad(existingEquiv)) return null;
            return "Failed to delete the current load.";
        }

        /// <summary>
        /// Check to see if a load with the same definition already exists.
        /// </summary>
        /// <param name="load"></param>
        /// <returns>Null if the load can be added</returns>
        private string CanAdd(UserLoad load)
        {
            // Catches an identical definition under a different name, which the name lookup
            // misses.
            if (mLoads.Any(l => l == load)) return "A load with the same definition already exists.";

            return null;
        }

        private void SaveChanges()
        {
            // Without a path the change stays in memory only.
            if (mDataPath == null) { return; }

            var root = new XElement("UserLoads");
            // The version stamp is written on every save; the reader uses IsLegacyFormat to tell
            // old files apart.
            root.Add(new XElement("Version", 20201105));

            foreach (var l in mLoads)
            {
                var loadNode = new XElement("UserLoad");

                var name = new XElement("Name", l.Name);
                var source = new XElement("Source", LoadUtilities.LoadHelperSourceName(l.Source));
                var magnitude = new XElement("TotalLoad", l.Magnitude);

                loadNode.Add(name);
                loadNode.Add(source);
                loadNode.Add(magnitude);

                var components = l.Components.Select(c =>
                {
                    var compNode = new XElement("Load");

                    compNode.Add(new XElement("Name", c.Name));
                    compNode.Add(new XElement("Magnitude", c.Magnitude));

                    return compNode;
                });

                var contribLoads = new XElement("ContributingLoads");
                // Adding an enumerable of elements adds each as a child; an empty component list
                // leaves an empty ContributingLoads node.
                contribLoads.Add(components);
                loadNode.Add(contribLoads);

                root.Add(loadNode);
            }

            var doc = new XDocument(root);
            // The whole file is rewritten from the in-memory list, so any manual edits made to it
            // since loading are lost.
            doc.Save(mDataPath.FullName);
        }

        #endregion
    }
}
