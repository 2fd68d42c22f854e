using System;
using System.Collections.Generic;
using IXRARIX.Core.Engineering.MemberMesh;
using IXRARIX.Core.Geometry;
using IXRARIX.Data.Materials;

namespace IXRARIX.VisualPlate.Data.Structure.Model
{
    /// <summary>
    /// The model as the mesher, the stability check and the analysis read it.
    /// </summary>
    public interface IReadonlyModel
    {
        IReadOnlyList<Area> Areas { get; }
        IEnumerable<Node> Nodes { get; }
        IEnumerable<Node> AllNodes { get; }
        IReadOnlyList<Member> LineStiffeners { get; }
        IReadOnlyList<Member> LineSupports { get; }
        IEnumerable<Member> AllMembers { get; }
        IReadOnlyList<PointSupport> PointSupports { get; }
        IReadOnlyList<LoadPoint> LoadPoints { get; }
        IEnumerable<Plate> AllPlates { get; }
        ModelBoundary Boundary { get; }
        IEnumerable<Area> BoundariesAt(double x, double y);
        Material Material { get; }
        Point3D Size { get; }
        IEnumerable<string> Problems();
        int MaxNameIndex(Type objectType, string prefix);
        MemberMeshResult MemberMeshResults { get; }
    }
}
