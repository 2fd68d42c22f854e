using System;
using System.Collections.Generic;

namespace IXRARIX.Data
{
    public enum DataChangeType
    {
        Modified,
        Deleted
    }

    /// <summary>
    /// Sent to the observers of an object (BaseData.ChangeEvent) when it was modified or deleted.
    /// One delete notice travels through the whole cascade of objects deleted because they
    /// referred to a deleted one, and Deleted lists them all, the first one first.
    /// </summary>
    public class DataChangeEventArgs : EventArgs
    {
        private readonly List<BaseData> mDeleted = new List<BaseData>();

        public DataChangeEventArgs(DataChangeType type)
        {
            Type = type;
        }

        public DataChangeType Type { get; }

        public IReadOnlyList<BaseData> Deleted => mDeleted;

        internal void AddDeleted(BaseData data) => mDeleted.Add(data);
    }
}
