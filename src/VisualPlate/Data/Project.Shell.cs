/*
 * Passes the model's collections, mesh, size and boundary lookups straight through the project, so
 * that callers holding the project, the report tables among them through IReadOnlyProject, need
 * not reach into the model; nothing is cached here, so each read goes to the model as it is at
 * that moment.
 */
using System.Collections.Generic;
using IXRARIX.Core.Geometry;
using IXRARIX.VisualPlate.Data.Meshing;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// The model's objects as the views, inspectors and reports read them from the project.
    /// </summary>
    public partial class Project
    {
        public IEnumerable<StructureObject> AllSelectableModelObjects => Model.AllSelectableObjects;

        public IReadOnlyList<Area> Areas => Model.Areas;

        public IReadOnlyList<Vertex> Vertices => Model.Vertices;

        public IReadOnlyList<Member> LineStiffeners => Model.LineStiffeners;

        public IReadOnlyList<Member> LineSupports => Model.LineSupports;

        public IReadOnlyList<PointSupport> PointSupports => Model.PointSupports;

        public IReadOnlyList<LoadPoint> LoadPoints => Model.LoadPoints;

        public MeshData Mesh => Model.Mesh;

        public Point3D Size => Model.Size;

        /// <summary>
        /// Both boundary lookups take a plan point, x and y with no z.
        /// </summary>
        public bool HasBoundaryAt(double x, double y) => Model.HasBoundaryAt(x, y);

        public Area BoundaryAt(double x, double y) => Model.BoundaryAt(x, y);
    }
}
