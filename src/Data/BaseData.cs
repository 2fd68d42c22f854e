using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data
{
    /// <summary>
    /// The base of every project object: its name, its project ID, its selection, the notices it
    /// sends to the objects that observe it, and its binary record.
    /// An object gets an ID when a collection of the project takes it (0 until then). From then on
    /// it is write-protected: a setter calls CheckID, which reports a change the project did not
    /// allow by suspending the check (PrivateProjectSuppressIDCheck). The program edits a project
    /// object through a copy (the template) that the project assigns back
    /// (PrivateProjectAssignment).
    /// </summary>
    public abstract class BaseData : IBaseData
    {
        public enum SelectAction
        {
            Select,
            Unselect,
            Toggle
        }

        private static int sLastID;

        private string mName;
        private int mID;
        private bool mSelected;
        private bool mSuppressIDCheck;
        private bool mDeleted;
        private object mVisual;
        private DataChangeEventArgs mCascade;

        /// <summary>
        /// The collection that holds this object in the project, null outside one.
        /// </summary>
        internal IOwningCollection Owner;

        /// <summary>
        /// Raised when this object is modified by its collection or deleted.
        /// </summary>
        public event EventHandler<DataChangeEventArgs> ChangeEvent;

        //--------------------------------------------------------------------------
        protected BaseData(string name)
        {
            mName = name;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A copy outside the project: it takes the name, not the ID or the selection.
        /// </summary>
        protected BaseData(BaseData toCopy)
        {
            mName = toCopy.Name;
        }

        //--------------------------------------------------------------------------
        public virtual string Name
        {
            get { return mName; }
            set
            {
                CheckID();
                mName = value;
            }
        }

        public int ID => mID;

        public virtual bool IsSelected => mSelected;

        public bool Selected => IsSelected;

        /// <summary>
        /// True for an object that passes selection on to another one (a result to its model
        /// object).
        /// </summary>
        public virtual bool DefersSelection => false;

        public virtual string IsValid()
        {
            return null;
        }

        //--------------------------------------------------------------------------
        // Selection and visuals

        /// <summary>
        /// Not for base code: the project selects.
        /// </summary>
        public virtual void PrivateProjectSelect(SelectAction action)
        {
            mSelected = action == SelectAction.Select || (action == SelectAction.Toggle && !mSelected);
        }

        /// <summary>
        /// The graphics' object that draws this one.
        /// </summary>
        public object Visual => mVisual;

        public bool HasVisual => mVisual != null;

        public void SetVisual(object visual)
        {
            mVisual = visual;
        }

        /// <summary>
        /// Called when the project takes the object: a type with a graphics factory builds its
        /// visual here.
        /// </summary>
        protected internal virtual void CreateVisual()
        {
        }

        //--------------------------------------------------------------------------
        // Write protection

        protected void CheckID()
        {
            Debugging.AssertCondition(mID == 0 || mSuppressIDCheck,
                string.Format("{0} {1} belongs to the project and is changed only through it.", GetType().Name, mName));
        }

        public void PrivateProjectSuppressIDCheck(bool suppress)
        {
            mSuppressIDCheck = suppress;
        }

        /// <summary>
        /// Not for base code. 0 takes the object out of the project's IDs (a part saved inside its
        /// owner).
        /// </summary>
        public void PrivateProjectSetID(int id)
        {
            mID = id;
            int last;
            while (id > (last = sLastID) && System.Threading.Interlocked.CompareExchange(ref sLastID, id, last) != last)
            {
            }
        }

        internal static int NextID() => System.Threading.Interlocked.Increment(ref sLastID);

        /// <summary>
        /// Not for base code: the project copies an edited template into its object. The ID stays.
        /// </summary>
        public virtual void PrivateProjectAssignment(IBaseData data)
        {
            if (data != null)
                mName = data.Name;
        }

        //--------------------------------------------------------------------------
        // Observers

        /// <summary>
        /// The objects observing this one that count: project objects (an ID), and anything that
        /// is not a project object. Templates outside the project do not keep an object alive.
        /// </summary>
        public IEnumerable<object> GetObservers()
        {
            return (ChangeEvent?.GetInvocationList() ?? Array.Empty<Delegate>())
                .Select(d => d.Target)
                .Where(t => !(t is BaseData b) || b.ID != 0)
                .Distinct();
        }

        /// <summary>
        /// How an object reacts to a notice from an object it observes: it goes with a deleted one.
        /// </summary>
        protected internal virtual void OnReferenceNotification(object sender, DataChangeEventArgs args)
        {
            if (args.Type == DataChangeType.Deleted)
                NotifyDelete(args);
        }

        internal void NotifyModified()
        {
            ChangeEvent?.Invoke(this, new DataChangeEventArgs(DataChangeType.Modified));
        }

        /// <summary>
        /// Deletes this object as part of the cascade that args carries. Objects outside the
        /// project are not deleted.
        /// </summary>
        protected void NotifyDelete(DataChangeEventArgs args)
        {
            if (mID == 0 || mDeleted)
                return;
            mCascade = args.Type == DataChangeType.Deleted ? args : new DataChangeEventArgs(DataChangeType.Deleted);
            PrivateProjectDelete();
        }

        /// <summary>
        /// Deletes data from the project with every project object that goes with it; returns them
        /// all, data first.
        /// </summary>
        public static IReadOnlyList<BaseData> Delete(BaseData data)
        {
            var args = new DataChangeEventArgs(DataChangeType.Deleted);
            data.mCascade = args;
            data.PrivateProjectDelete();
            return args.Deleted;
        }

        /// <summary>
        /// Not for base code: takes the object out of its collection and tells its observers.
        /// An override calls this first.
        /// </summary>
        public virtual void PrivateProjectDelete()
        {
            DataChangeEventArgs args = mCascade ?? new DataChangeEventArgs(DataChangeType.Deleted);
            mCascade = null;
            if (mDeleted)
                return;
            mDeleted = true;
            args.AddDeleted(this);
            Owner?.Remove(this);
            ChangeEvent?.Invoke(this, args);
        }

        //--------------------------------------------------------------------------
        // Persistence

        private const int cVersion = 20140923;

        public virtual void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            stream.Write(mName ?? string.Empty);
            stream.Write(mID);
            stream.Write(cVersion);
        }

        public virtual void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion("BaseData", cVersion);
            mName = stream.ReadString();
            PrivateProjectSetID(stream.ReadInt32());
            stream.DoubleCheckVersion(version);
        }

        /// <summary>
        /// The XML record of old files: the name is an attribute.
        /// </summary>
        public virtual void Read(XElement xData, IReadReference project)
        {
            mName = (string)xData.Attribute("Name") ?? mName;
        }

        public override string ToString() => mName;
    }
}
