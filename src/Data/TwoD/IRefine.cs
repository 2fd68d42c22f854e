/*
 * Describes a point that carries mesh refinement settings and can produce a polygon outline offset
 * by a given distance.
 */
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Geometry;

namespace IXRARIX.Data.TwoD
{
    public interface IRefine : IPoint3D
    {
        MeshRefinement Refinement { get; }

        IXRARIX.Core.Geometry.Polygon3D OutlineWithOffset(double x);
    }
}
