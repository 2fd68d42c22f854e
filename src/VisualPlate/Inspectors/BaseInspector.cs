using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure.Model;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Model;

namespace IXRARIX.VisualPlate.Inspectors
{
    /// <summary>
    /// An inspector of VisualPlate's view objects, brought up to date on each change the
    /// controller broadcasts.
    /// </summary>
    public abstract class BaseInspector<T> : IXRARIX.UI.Inspector.BaseInspector<T> where T : UIObject
    {
        protected BaseInspector(IEnumerable<T> objects) : base(objects)
        {
        }

        protected BaseInspector(T single) : base(single)
        {
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Takes in a change: a view change (filter, view type, units) only shows the values again,
        /// any other change inspects what is to be inspected now. False when nothing is left to
        /// inspect, so that the host drops the inspector.
        /// </summary>
        public virtual bool HandleChange(Change change)
        {
            if (change.Type == ChangeType.Window || change.Type == ChangeType.Units || change.Type == ChangeType.None)
            {
                Refresh();
                return mObjects.Count > 0;
            }
            return ResetObjects();
        }
    }

    public static class BaseInspector
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// Moves the ends of the members whose locations were edited, all as one change.
        /// </summary>
        public static void MemberMove(IEnumerable<IUIMember> members)
        {
            var moves = new List<MemberMove>();
            foreach (IUIMember m in members)
            {
                if (m.Location1.Template != null)
                    moves.Add(new MemberMove(m.WrappedMember, true, m.Location1.Template));
                if (m.Location2.Template != null)
                    moves.Add(new MemberMove(m.WrappedMember, false, m.Location2.Template));
            }
            if (moves.Any())
                VP.Controller.MoveMembers(moves);
        }
    }
}
