using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.UI;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The edits of the selection (or the whole model) that the Edit menu makes: merge, insert a
    /// vertex, copy, move, rotate, rename, beam data and custom column lines. Each is one change,
    /// and one that the model refuses leaves the project as it was.
    /// </summary>
    public partial class Controller
    {
        #region Model Edits

        /// <summary>
        /// The selected areas that overlap or touch become one (all areas when none is selected).
        /// </summary>
        public bool MergeAreas() => Edit(ChangeType.Data, c => Project.Model.MergeAreas(c));

        /// <summary>
        /// A vertex halfway between the two selected vertices of an area, neighbours on its outline.
        /// </summary>
        public bool InsertVertex()
        {
            if (!IsProjectOpen)
                return false;
            var vertices = Project.Vertices.Where(v => v.IsSelected).ToList();
            return Edit(ChangeType.Data, c =>
            {
                if (vertices.Count != 2 || !Project.Areas.Any(a => Enumerable.Range(0, a.Vertices.Count)
                    .Any(i => vertices.Contains(a.Vertices[i]) && vertices.Contains(a.Vertices[(i + 1) % a.Vertices.Count]))))
                    c.ErrorMsg = "Select two vertices of one area.";
                else
                    Project.Model.InsertVertex(vertices[0], vertices[1], c);
            });
        }

        /// <summary>
        /// Copies of the selected objects in the pattern of copy.
        /// </summary>
        public bool CopySelection(CopyInformation copy)
        {
            if (!IsProjectOpen)
                return false;
            var selected = Project.AllSelectableModelObjects.Where(o => o.IsSelected).ToList();
            var map = new CopyMap();
            return Edit(ChangeType.Data, c =>
            {
                if (selected.Count == 0)
                    c.ErrorMsg = "Select the objects to copy.";
                else
                    Project.Model.GenerateCopies(selected, copy, c, ref map);
            });
        }

        /// <summary>
        /// Moves the selection, or the whole model, by x and y; the whole model may instead move
        /// its center, or its least coordinates, to the origin.
        /// </summary>
        public bool MoveModel(double x, double y, StructureObject.MoveMethod method) =>
            Edit(ChangeType.Data, c => Project.Model.MoveModel(x, y, method, c, out _, out _));

        /// <summary>
        /// Turns the selection, or the whole model, about a point by angle (radians, anticlockwise).
        /// </summary>
        public bool RotateModel(IPoint3D aboutPoint, double angle, bool onlySelection) =>
            Edit(ChangeType.Data, c => Project.Model.RotateModel(aboutPoint, angle, onlySelection, c));

        /// <summary>
        /// Renumbers the objects of one collection of the model (one of RenameOptions).
        /// </summary>
        public bool RenameModel(RenameData renamer) => Edit(ChangeType.Data, c => Project.Model.RenameModel(renamer, c));

        public IEnumerable<string> RenameOptions => Project.Model.RenameOptions();

        /// <summary>
        /// Gives the painter's beams the properties of its beam copied from that are ticked:
        /// section, material, beta angle and offset. Line stiffeners have no releases and no
        /// one-way setting, so those ticks copy nothing.
        /// </summary>
        public bool PaintLineStiffeners(UIMemberPainter painter)
        {
            Member from = painter.MemberToCopy;
            var members = new ModificationSet<Member>();
            foreach (Member member in painter.Members)
            {
                var template = new Member(member);
                if (painter.CopySection)
                    template.Section = new MemberSection(from.Section);
                if (painter.CopyMaterial)
                    template.Material = from.Material;
                if (painter.CopyBeta)
                    template.Theta = from.Theta;
                if (painter.CopyOffsets)
                    template.OffsetZ = from.OffsetZ;
                members.Add(ModificationPair.Create(member, template));
            }
            return ModifyLineStiffeners(members);
        }

        /// <summary>
        /// Adds each column line as lines are enumerated, so that each is named after the lines
        /// already added; a line at the place of another of its direction is left out. The
        /// analysis does not use column lines, so its results stay.
        /// </summary>
        public bool AddColumnLines(IEnumerable<ColumnLineXY> lines) =>
            Edit(new Change(ChangeType.Data), c =>
            {
                ColumnLines columnLines = Project.ColumnLines;
                foreach (ColumnLineXY line in lines)
                {
                    if (line.IsValid(columnLines.GridLines) == null)
                        columnLines.Add(line);
                }
                c.Modify(columnLines);
            });

        #endregion
    }
}
