using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.UI;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Structure.Model;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The edits of the model's objects that the inspectors commit: each is one change, and one
    /// that the model refuses leaves the project as it was.
    /// </summary>
    public partial class Controller
    {
        #region Model Objects

        public bool ModifyAreas(ModificationSet<Area> areas) =>
            Edit(ChangeType.Data, c => Project.Model.ModifyAreas(areas, c));

        public bool ModifyVertices(ModificationSet<Vertex> vertices) =>
            Edit(ChangeType.Data, c => Project.Model.ModifyVertices(vertices, c));

        public bool ModifyLineStiffeners(ModificationSet<Member> members) =>
            Edit(ChangeType.Data, c => Project.Model.ModifyLineStiffeners(members, c));

        /// <summary>
        /// Gives the members a new section (a parametric, database or blob shape).
        /// </summary>
        public bool ModifyLineStiffeners(IEnumerable<Member> members, ISection section) =>
            Edit(ChangeType.Data, c => Project.Model.ModifyLineStiffeners(members.ToList(), section, c));

        public bool ModifyLineSupports(ModificationSet<Member> members) =>
            Edit(ChangeType.Data, c => Project.Model.ModifyWalls(members, c));

        public bool ModifyPointSupports(ModificationSet<PointSupport> supports) =>
            Edit(ChangeType.Data, c => Project.Model.ModifyPointSupports(supports, c));

        public bool ModifyLoadPoints(ModificationSet<LoadPoint> loadPoints) =>
            Edit(ChangeType.Data, c => Project.Model.ModifyLoadPoint(loadPoints, c));

        /// <summary>
        /// Moves member ends; an end moved onto a node is joined to it.
        /// </summary>
        public bool MoveMembers(IReadOnlyList<MemberMove> moves) =>
            Edit(ChangeType.Data, c => Project.Model.MoveMembers(moves, c));

        #endregion

        #region Column Lines

        //--------------------------------------------------------------------------
        /// <summary>
        /// Gives a column line the name and place of its edited copy; the model's objects on the
        /// line move with it. A place another line of its direction holds is refused.
        /// </summary>
        public bool ModifyColumnLine(ColumnLineXY original, ColumnLineXY modified) =>
            Edit(ChangeType.Data, c =>
            {
                ColumnLines lines = Project.ColumnLines;
                c.ErrorMsg = modified.IsValid(lines.GridLines.Where(l => l != original));
                if (c.ErrorMsg != null)
                    return;
                Project.Model.MoveGridLine(original, modified.StartPos, c);
                if (c.ErrorMsg != null)
                    return;
                original.Label = modified.Label;
                c.Modify(lines);
            });

        #endregion
    }
}
