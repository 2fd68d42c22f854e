using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Data
{
    /// <summary>
    /// A collection that holds project objects: deleting one of them takes it out.
    /// </summary>
    internal interface IOwningCollection
    {
        void Remove(BaseData data);
    }

    /// <summary>
    /// The project's list of objects of one type, with its binary record. An object it takes gets
    /// a project ID and its visual. Enumerating it reads the list as it was when the enumeration
    /// started, so the objects met may be deleted on the way.
    /// </summary>
    public class DataCollection<T> : IReadOnlyList<T>, IOwningCollection where T : BaseData, new()
    {
        private const int cVersion = 20140923;

        private ImmutableList<T> mItems = ImmutableList<T>.Empty;

        //--------------------------------------------------------------------------
        public int Count => mItems.Count;

        public T this[int index] => mItems[index];

        public IEnumerator<T> GetEnumerator() => mItems.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        //--------------------------------------------------------------------------
        public void Add(T item)
        {
            if (item.ID == 0)
                item.PrivateProjectSetID(BaseData.NextID());
            item.Owner = this;
            mItems = mItems.Add(item);
            item.CreateVisual();
        }

        void IOwningCollection.Remove(BaseData data)
        {
            if (data is T item)
            {
                mItems = mItems.Remove(item);
                item.Owner = null;
            }
        }

        //--------------------------------------------------------------------------
        public void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            stream.Write(mItems.Count);
            foreach (T item in mItems)
                item.Write(stream);
            stream.Write(cVersion);
        }

        /// <summary>
        /// Replaces the content with the objects of the record; each one is registered with project
        /// as soon as it is read, so that the objects read after it can refer to it.
        /// </summary>
        public void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(GetType().Name, cVersion);
            mItems = ImmutableList<T>.Empty;
            int count = stream.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                T item = new T();
                item.Read(stream, project);
                project?.SetObject(item);
                Add(item);
            }
            stream.DoubleCheckVersion(version);
        }
    }
}
