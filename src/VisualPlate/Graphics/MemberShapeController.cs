using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data.Shapes;
using IXRARIX.VisualPlate.Data.Structure;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Polygon;
using Point3D = System.Windows.Media.Media3D.Point3D;

namespace IXRARIX.VisualPlate.Graphics
{
    /// <summary>
    /// The solid of a member's cross-section for the picture views: the section's outlines and
    /// holes (section x and y as the mesh's X and Y) extruded along Z from 0 to 1, so that a
    /// SHAPE_LINE transform stretches it onto the member.
    /// </summary>
    public static class MemberShapeController
    {
        #region Types

        public class ShapeOutlineData
        {
            public ShapeOutlineData(MeshGeometry3D withEnds, MeshGeometry3D withoutEnds)
            {
                MeshGeometryWithEnds = withEnds;
                MeshGeometryWithoutEnds = withoutEnds;
            }

            public MeshGeometry3D MeshGeometryWithEnds { get; }

            /// <summary>
            /// Only the sides, for the pieces between the two ends.
            /// </summary>
            public MeshGeometry3D MeshGeometryWithoutEnds { get; }
        }

        #endregion

        #region Outline

        //--------------------------------------------------------------------------
        public static ShapeOutlineData GetOutlineInformation(Member member)
        {
            ISection shape = member.Section.BaseShape;
            var outlines = Enumerable.Range(0, shape.Outlines).Select(i => shape.OutlinePolygon(i)).Where(p => p != null).ToList();
            var holes = Enumerable.Range(0, shape.Holes).Select(i => shape.HolePolygon(i)).Where(p => p != null).ToList();

            var sides = new MeshGeometry3D();
            foreach (IPolygon3D ring in outlines.Concat(holes))
            {
                var corners = ring.CornerPoints.ToList();
                for (int i = 0; i < corners.Count; ++i)
                {
                    IPoint3D a = corners[i], b = corners[(i + 1) % corners.Count];
                    AddQuad(sides, new Point3D(a.X, a.Y, 0), new Point3D(b.X, b.Y, 0), new Point3D(b.X, b.Y, 1), new Point3D(a.X, a.Y, 1));
                }
            }

            var withEnds = sides.Clone();
            foreach (IPolygon3D outline in outlines)
            {
                // Holes of the section lie in its outline; each end is the outline less its holes.
                var inside = holes.Where(h => outline.Contains(h.CornerPoints.First(), false, 0.0, out _)).ToList();
                foreach (Point3D[] triangle in Fill(outline.CornerPoints, inside.Select(h => h.CornerPoints)))
                    for (int end = 0; end < 2; ++end)
                    {
                        var at = triangle.Select(p => new Point3D(p.X, p.Y, end)).ToArray();
                        AddTriangle(withEnds, at[0], at[1], at[2]);
                    }
            }
            sides.Freeze();
            withEnds.Freeze();
            return new ShapeOutlineData(withEnds, sides);
        }

        #endregion

        #region Fill

        //--------------------------------------------------------------------------
        /// <summary>
        /// The triangles that fill an outline (in its plane, Z of its corners) less its holes.
        /// </summary>
        public static IEnumerable<Point3D[]> Fill(IEnumerable<IPoint3D> outline, IEnumerable<IEnumerable<IPoint3D>> holes)
        {
            var factory = NetTopologySuite.NtsGeometryServices.Instance.CreateGeometryFactory();
            Geometry triangles;
            try
            {
                triangles = PolygonTriangulator.Triangulate(factory.CreatePolygon(Ring(factory, outline), holes.Select(h => Ring(factory, h)).ToArray()));
            }
            catch (System.Exception)
            {
                // A ring that crosses itself cannot be filled; its sides are still drawn.
                yield break;
            }
            for (int i = 0; i < triangles.NumGeometries; ++i)
            {
                Coordinate[] c = triangles.GetGeometryN(i).Coordinates;
                if (c.Length >= 3)
                    yield return c.Take(3).Select(p => new Point3D(p.X, p.Y, double.IsNaN(p.Z) ? 0.0 : p.Z)).ToArray();
            }
        }

        private static LinearRing Ring(GeometryFactory factory, IEnumerable<IPoint3D> corners)
        {
            var points = corners.Select(c => new CoordinateZ(c.X, c.Y, c.Z)).ToList<Coordinate>();
            points.Add(points[0].Copy());
            return factory.CreateLinearRing(points.ToArray());
        }

        #endregion

        #region Mesh Helpers

        //--------------------------------------------------------------------------
        /// <summary>
        /// A triangle seen from both sides.
        /// </summary>
        public static void AddTriangle(MeshGeometry3D mesh, Point3D a, Point3D b, Point3D c)
        {
            int start = mesh.Positions.Count;
            mesh.Positions.Add(a);
            mesh.Positions.Add(b);
            mesh.Positions.Add(c);
            foreach (int i in new[] { 0, 1, 2, 0, 2, 1 })
                mesh.TriangleIndices.Add(start + i);
        }

        private static void AddQuad(MeshGeometry3D mesh, Point3D a, Point3D b, Point3D c, Point3D d)
        {
            AddTriangle(mesh, a, b, c);
            AddTriangle(mesh, a, c, d);
        }

        #endregion
    }
}
