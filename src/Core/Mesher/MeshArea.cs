using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// A region to mesh as the mesher and the loads read it.
    /// </summary>
    public interface IMeshArea
    {
        IPolygon3D Boundary { get; }

        IEnumerable<IPolygon3D> Holes { get; }

        double Thickness { get; }
    }

    /// <summary>
    /// A plan region of one thickness and material: its outline, its holes, and the largest
    /// element area the mesher may make in it.
    /// </summary>
    public class MeshArea : IMeshArea
    {
        private readonly Polygon3D mBoundary;
        private readonly List<Polygon3D> mHoles = new List<Polygon3D>();

        public MeshArea(IPolygon3D boundary)
            : this(boundary, 0.0, null)
        {
        }

        /// <summary>
        /// A copy, with its own holes and options.
        /// </summary>
        public MeshArea(MeshArea toCopy)
            : this(toCopy.mBoundary, toCopy.Thickness, toCopy.Material)
        {
            toCopy.mHoles.ForEach(AddTrustWorthyHole);
            MeshElementMaximumArea = toCopy.MeshElementMaximumArea;
            Options = toCopy.Options;
        }

        public MeshArea(IPolygon3D boundary, double thickness, IMeshMaterial material)
        {
            mBoundary = new Polygon3D(boundary.CornerPoints);
            Thickness = thickness;
            Material = material;
        }

        public IPolygon3D Boundary => mBoundary;

        public IEnumerable<IPolygon3D> Holes => mHoles;

        public double Thickness { get; }

        public IMeshMaterial Material { get; }

        public double MeshElementMaximumArea { get; set; }

        public MesherOptions Options { get; private set; } = MesherOptions.Default;

        public void SetOptions(MesherOptions options)
        {
            Options = options;
        }

        public double NetArea => mBoundary.PlanArea() - mHoles.Sum(h => h.PlanArea());

        /// <summary>
        /// Adds a hole already known to lie inside the outline; it is not checked.
        /// </summary>
        public void AddTrustWorthyHole(IPolygon3D hole)
        {
            mHoles.Add(new Polygon3D(hole.CornerPoints));
        }

        /// <summary>
        /// Whether pt lies within the outline, holes not considered.
        /// </summary>
        public bool IsPointInArea(IPoint3D pt, bool includeOnBoundary, double tolerance, out bool onBoundary)
        {
            return mBoundary.Contains(pt, includeOnBoundary, tolerance, out onBoundary);
        }

        public bool IsPointInHole(IPoint3D pt, bool includeOnBoundary)
        {
            return mHoles.Any(h => h.Contains(pt, includeOnBoundary, Utility.DoubleUtility.Tolerance, out _));
        }

        /// <summary>
        /// The edge of a hole belongs to the region.
        /// </summary>
        public ETAreaHit HitTest(IPoint3D pt)
        {
            if (!IsPointInArea(pt, true, Utility.DoubleUtility.Tolerance, out _))
                return ETAreaHit.NO_HIT;
            return IsPointInHole(pt, false) ? ETAreaHit.HOLE_HIT : ETAreaHit.AREA_HIT;
        }
    }
}
