using System.Collections.Generic;
using IXRARIX.Data;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// A change that the controller made, sent to every view: what it touched, the project objects
    /// it added, modified and removed, and why it was refused.
    /// </summary>
    public class Change : IChange
    {
        private readonly List<BaseData> mAdded = new List<BaseData>();
        private readonly List<BaseData> mModified = new List<BaseData>();
        private readonly List<BaseData> mRemoved = new List<BaseData>();

        public ChangeType Type { get; }

        /// <summary>
        /// Why the change could not be made; null when it could.
        /// </summary>
        public string ErrorMsg { get; set; }

        /// <summary>
        /// The change touched what the analysis used (the model, its loads, the criteria it reads,
        /// or the whole project): the project drops its results and meshes, and the views the
        /// results they show.
        /// </summary>
        public bool DeleteAnalysisResults { get; set; }

        public Change(ChangeType type)
        {
            Type = type;
        }

        public IEnumerable<BaseData> Added => mAdded;

        public IEnumerable<BaseData> Modified => mModified;

        public IEnumerable<BaseData> Removed => mRemoved;

        //--------------------------------------------------------------------------
        public void Add(BaseData data)
        {
            if (!mAdded.Contains(data))
                mAdded.Add(data);
        }

        public void Modify(BaseData data)
        {
            if (!mModified.Contains(data) && !mAdded.Contains(data))
                mModified.Add(data);
        }

        public void ModifyRange(IEnumerable<BaseData> data)
        {
            foreach (BaseData d in data)
                Modify(d);
        }

        /// <summary>
        /// Deletes data from the project, with the objects that go with it (the members on a
        /// deleted node...), and records them all.
        /// </summary>
        public void Remove(BaseData data)
        {
            foreach (BaseData d in BaseData.Delete(data))
            {
                mAdded.Remove(d);
                mModified.Remove(d);
                if (!mRemoved.Contains(d))
                    mRemoved.Add(d);
            }
        }
    }
}
