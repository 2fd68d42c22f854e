using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data
{
    /// <summary>
    /// A problem met while reading a database file.
    /// </summary>
    public sealed class BaseDataError
    {
        public BaseDataError(string fileName, string message)
        {
            FileName = fileName;
            Message = message;
        }

        public string FileName { get; }

        public string Message { get; }

        public override string ToString() => $"{FileName}: {Message}";
    }

    /// <summary>
    /// A database read from XML files at two levels: the system level shipped with the program
    /// and the user level the user adds to. Each level holds one file, named after the database
    /// without spaces ("User Loads" reads UserLoads.xml).
    /// </summary>
    public abstract class BaseDatabase
    {
        /// <summary>
        /// The folder of the shipped databases (Databases beside the program by default).
        /// </summary>
        public static string SystemDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Databases");

        /// <summary>
        /// The folder of the user's databases (Databases/User beside the program by default).
        /// </summary>
        public static string UserDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Databases", "User");

        protected BaseDatabase(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The number of items held.
        /// </summary>
        public abstract int ItemCount { get; }

        protected string FileName => Name.Replace(" ", string.Empty) + ".xml";

        protected DirectoryInfo GetDirectory(bool user)
        {
            return new DirectoryInfo(user ? UserDirectory : SystemDirectory);
        }

        /// <summary>
        /// Reads the system level, then the user level; returns the errors met.
        /// </summary>
        public List<BaseDataError> ReadDatabase()
        {
            var errors = ReadDatabase(false);
            errors.AddRange(ReadDatabase(true));
            SetNeedToClose(errors);
            return errors;
        }

        /// <summary>
        /// Reads the file of one level, if there is one, and hands its root to SetData.
        /// </summary>
        protected virtual List<BaseDataError> ReadDatabase(bool user)
        {
            var errors = new List<BaseDataError>();
            var file = new FileInfo(Path.Combine(GetDirectory(user).FullName, FileName));
            if (!file.Exists)
                return errors;
            try
            {
                SetData(user, XElement.Load(file.FullName), file);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException || e is FormatException || e is IXRARIXException)
            {
                errors.Add(new BaseDataError(file.FullName, e.Message));
                Log.Error($"{Name} database '{file.FullName}': {e.Message}");
            }
            return errors;
        }

        /// <summary>
        /// Takes in the data of one level's file.
        /// </summary>
        protected abstract void SetData(bool user, XElement xdata, FileInfo fileInfo);

        /// <summary>
        /// Takes in the errors ReadDatabase met, for a database that must decide on them.
        /// </summary>
        protected virtual void SetNeedToClose(IEnumerable<BaseDataError> errors)
        {
        }
    }
}
