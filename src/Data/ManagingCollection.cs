using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace IXRARIX.Data
{
    /// <summary>
    /// What a program reads of its collections without knowing their type: the naming and the
    /// validity.
    /// </summary>
    public interface IManagingCollection
    {
        /// <summary>
        /// The first fault of the collection as a whole, or null.
        /// </summary>
        string IsValid();

        /// <summary>
        /// The prefix of the names NextName gives; the collection's default until set.
        /// </summary>
        string NamePrefix { get; set; }

        /// <summary>
        /// The largest number that follows prefix in a name of the collection, 0 for none.
        /// </summary>
        int MaxNameIndex(string prefix);

        Type DataType { get; }
    }

    /// <summary>
    /// A project collection that keeps its objects valid: names given and unique, each object
    /// valid, and each pair of objects accepted by the type's own rule (Validate(T, T)). Edits go
    /// through Modify, which validates the edited copies before it assigns them.
    /// </summary>
    public abstract class ManagingCollection<T> : DataCollection<T>, IManagingCollection where T : BaseData, new()
    {
        private readonly string mTypeName;
        private string mNamePrefix;

        protected ManagingCollection(string typeName)
        {
            mTypeName = typeName;
        }

        /// <summary>
        /// The type's rule for two of its objects: why they cannot both be in the project, or null.
        /// </summary>
        protected abstract string Validate(T existing, T item);

        protected abstract string DefaultPrefix { get; }

        public Type DataType => typeof(T);

        //--------------------------------------------------------------------------
        // Validation

        /// <summary>
        /// Why item cannot join the collection (or replace itself in it), or null.
        /// </summary>
        public string Validate(T item)
        {
            return Validate(item, this.Where(x => x != item));
        }

        private string Validate(T item, IEnumerable<T> others)
        {
            if (string.IsNullOrWhiteSpace(item.Name))
                return mTypeName + " name must be given.";
            foreach (T other in others)
            {
                if (string.Equals(other.Name, item.Name, StringComparison.OrdinalIgnoreCase))
                    return mTypeName + " name " + item.Name + " is already used.";
                string error = Validate(other, item);
                if (error != null)
                    return error;
            }
            return null;
        }

        public string IsValid()
        {
            for (int i = 0; i < Count; i++)
            {
                string error = this[i].IsValid() ?? Validate(this[i], this.Skip(i + 1));
                if (error != null)
                    return error;
            }
            return null;
        }

        //--------------------------------------------------------------------------
        // Edits

        public void Modify(T original, T template, IChange change)
        {
            var set = new ModificationSet<T>();
            set.Add(new ModificationPair<T>(original, template));
            Modify(set, change);
        }

        /// <summary>
        /// Assigns each template to its original once all of them are valid in the collection as
        /// it will be; otherwise changes nothing and gives the first fault in change.ErrorMsg.
        /// </summary>
        public void Modify(ModificationSet<T> modifications, IChange change)
        {
            var after = this.Select(x => modifications.LastOrDefault(m => m.Original == x)?.Template ?? x).ToList();
            foreach (var pair in modifications)
            {
                if (!this.Contains(pair.Original))
                    change.ErrorMsg = mTypeName + " " + pair.Original.Name + " is not in the project.";
                else
                    change.ErrorMsg = pair.Template.IsValid() ?? Validate(pair.Template, after.Where(x => x != pair.Template));
                if (change.ErrorMsg != null)
                    return;
            }
            foreach (var pair in modifications)
            {
                T original = pair.Original;
                original.PrivateProjectSuppressIDCheck(true);
                original.PrivateProjectAssignment(pair.Template);
                original.PrivateProjectSuppressIDCheck(false);
                original.NotifyModified();
                change.Modify(original);
            }
        }

        //--------------------------------------------------------------------------
        // Names

        public string NamePrefix
        {
            get { return mNamePrefix ?? DefaultPrefix; }
            set { mNamePrefix = value; }
        }

        public string NextName() => NextName(NamePrefix);

        public string NextName(string prefix) => prefix + (MaxNameIndex(prefix) + 1).ToString(CultureInfo.InvariantCulture);

        public int MaxNameIndex(string prefix)
        {
            int max = 0;
            foreach (T item in this)
            {
                string name = item.Name ?? string.Empty;
                if (name.Length > prefix.Length && name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(name.Substring(prefix.Length), NumberStyles.None, CultureInfo.InvariantCulture, out int index))
                    max = Math.Max(max, index);
            }
            return max;
        }
    }
}
