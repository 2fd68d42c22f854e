// Stand-in for the mesh generators of the Ab3d 3D toolkit (Ab3d.PowerToys, Ab3d.Meshes), which
// is outside code. Each builds the same solid as the toolkit's class of that name, as a plain WPF
// MeshGeometry3D with real positions, normals and triangle indices.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Ab3d.Meshes
{
    /// <summary>
    /// An axis-aligned box around a centre; each face is split into the given number of segments.
    /// </summary>
    public class BoxMesh3D
    {
        public MeshGeometry3D Geometry { get; }

        public BoxMesh3D(Point3D centerPosition, Size3D size, int xSegments, int ySegments, int zSegments)
        {
            var mesh = new MeshGeometry3D();
            Vector3D half = new Vector3D(size.X / 2, size.Y / 2, size.Z / 2);
            Vector3D[] axes = { new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1) };
            double[] extents = { half.X, half.Y, half.Z };
            int[] segments = { Math.Max(1, xSegments), Math.Max(1, ySegments), Math.Max(1, zSegments) };
            // Six faces: for each axis a, the face at +extent and at -extent, spanned by the two
            // other axes in an order that makes the face's triangles wind outwards.
            for (int a = 0; a < 3; ++a)
            {
                int u = (a + 1) % 3, v = (a + 2) % 3;
                foreach (int sign in new[] { 1, -1 })
                {
                    Vector3D normal = axes[a] * sign;
                    Vector3D du = axes[u] * (2 * extents[u]), dv = axes[v] * (2 * extents[v] * sign);
                    Point3D corner = centerPosition + normal * extents[a] - axes[u] * extents[u] - axes[v] * extents[v] * sign;
                    AddGrid(mesh, corner, du, dv, normal, segments[u], segments[v]);
                }
            }
            Geometry = mesh;
        }

        internal static void AddGrid(MeshGeometry3D mesh, Point3D corner, Vector3D du, Vector3D dv, Vector3D normal, int nu, int nv)
        {
            int start = mesh.Positions.Count;
            for (int j = 0; j <= nv; ++j)
                for (int i = 0; i <= nu; ++i)
                {
                    mesh.Positions.Add(corner + du * ((double)i / nu) + dv * ((double)j / nv));
                    mesh.Normals.Add(normal);
                    mesh.TextureCoordinates.Add(new Point((double)i / nu, (double)j / nv));
                }
            for (int j = 0; j < nv; ++j)
                for (int i = 0; i < nu; ++i)
                {
                    int p = start + j * (nu + 1) + i;
                    mesh.TriangleIndices.Add(p);
                    mesh.TriangleIndices.Add(p + 1);
                    mesh.TriangleIndices.Add(p + nu + 2);
                    mesh.TriangleIndices.Add(p);
                    mesh.TriangleIndices.Add(p + nu + 2);
                    mesh.TriangleIndices.Add(p + nu + 1);
                }
        }

        /// <summary>
        /// Two unit vectors square to the direction and to each other.
        /// </summary>
        internal static void Perpendiculars(Vector3D direction, out Vector3D side1, out Vector3D side2)
        {
            direction.Normalize();
            Vector3D other = Math.Abs(direction.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0);
            side1 = Vector3D.CrossProduct(other, direction);
            side1.Normalize();
            side2 = Vector3D.CrossProduct(direction, side1);
        }
    }

    /// <summary>
    /// A pyramid on a rectangular base centred at the bottom centre, with its tip at the end of the
    /// height vector.
    /// </summary>
    public class DirectedPyramidMesh3D
    {
        public MeshGeometry3D Geometry { get; }

        public DirectedPyramidMesh3D(Point3D bottomCenterPosition, Vector3D heightVector3D, Size size)
        {
            BoxMesh3D.Perpendiculars(heightVector3D, out Vector3D side1, out Vector3D side2);
            Vector3D a = side1 * (size.Width / 2), b = side2 * (size.Height / 2);
            Point3D tip = bottomCenterPosition + heightVector3D;
            Point3D[] corners =
            {
                bottomCenterPosition - a - b, bottomCenterPosition + a - b,
                bottomCenterPosition + a + b, bottomCenterPosition - a + b,
            };
            var mesh = new MeshGeometry3D();
            foreach (Point3D p in corners)
                mesh.Positions.Add(p);
            mesh.Positions.Add(tip);
            // The base faces away from the tip; the four sides face outwards.
            foreach (int i in new[] { 0, 3, 2, 0, 2, 1 })
                mesh.TriangleIndices.Add(i);
            for (int i = 0; i < 4; ++i)
            {
                mesh.TriangleIndices.Add(i);
                mesh.TriangleIndices.Add((i + 1) % 4);
                mesh.TriangleIndices.Add(4);
            }
            Geometry = mesh;
        }
    }

    /// <summary>
    /// A tube (a cylinder when the inner radius is 0) from the bottom centre along the height
    /// direction, with the given number of segments round it.
    /// </summary>
    public class TubeMesh3D
    {
        public MeshGeometry3D Geometry { get; }

        public TubeMesh3D(Point3D bottomCenterPosition, Vector3D heightDirection, double outerRadius, double innerRadius, double height, int segments)
        {
            BoxMesh3D.Perpendiculars(heightDirection, out Vector3D side1, out Vector3D side2);
            Vector3D axis = heightDirection;
            axis.Normalize();
            Vector3D up = axis * height;
            var mesh = new MeshGeometry3D();
            // Per segment: outer bottom, outer top, inner bottom, inner top.
            for (int i = 0; i < segments; ++i)
            {
                double angle = 2 * Math.PI * i / segments;
                Vector3D radial = side1 * Math.Cos(angle) + side2 * Math.Sin(angle);
                mesh.Positions.Add(bottomCenterPosition + radial * outerRadius);
                mesh.Positions.Add(bottomCenterPosition + radial * outerRadius + up);
                mesh.Positions.Add(bottomCenterPosition + radial * innerRadius);
                mesh.Positions.Add(bottomCenterPosition + radial * innerRadius + up);
            }
            for (int i = 0; i < segments; ++i)
            {
                int p = 4 * i, q = 4 * ((i + 1) % segments);
                AddQuad(mesh, p, q, q + 1, p + 1);             // outer wall
                AddQuad(mesh, p + 2, p + 3, q + 3, q + 2);     // inner wall
                AddQuad(mesh, p + 1, q + 1, q + 3, p + 3);     // top ring
                AddQuad(mesh, p, p + 2, q + 2, q);             // bottom ring
            }
            Geometry = mesh;
        }

        private static void AddQuad(MeshGeometry3D mesh, int a, int b, int c, int d)
        {
            foreach (int i in new[] { a, b, c, a, c, d })
                mesh.TriangleIndices.Add(i);
        }
    }
}
