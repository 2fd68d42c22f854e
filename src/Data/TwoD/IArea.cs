/*
 * Contract for a planar area bounded by a 3D polygon that may be a hole, with selection state,
 * boundary replacement from a vertex list, a validity message and a vertex-usage test.
 */
using System.Collections.Generic;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Data.TwoD
{
    public interface IArea
    {
        bool IsSelected { get; }
        bool IsHole { get; }
        IPolygon3D OutsideBoundary { get; }

        void PrivateProjectModifyBoundary(IReadOnlyList<IVertex> list);
        string IsValid();
        bool UsesVertex(IVertex v);
    }
}
