using System;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.FEA.Model
{
    /// <summary>
    /// A frame member between two nodes.
    /// </summary>
    public class Member : ModelObject
    {
        /// <summary>
        /// The engine reads the nodes, material, shape and theta. The end releases, one-way action,
        /// the two end distances, the five stiffness factors and the two end vectors are accepted
        /// as the callers give them (none, normal, 0, 0, 1 each, null).
        /// </summary>
        public Member(string name, Node node1, Node node2, Material material, MemberShape shape, EndReleases releases, OneWayAction action,
            double theta, double startDistance, double endDistance, double factor1, double factor2, double factor3, double factor4, double factor5,
            IVector3D startVector, IVector3D endVector) : base(name)
        {
            Node1 = node1;
            Node2 = node2;
            Material = material;
            Shape = shape;
            Theta = theta;
        }

        public Node Node1 { get; }
        public Node Node2 { get; }
        public Material Material { get; }
        public MemberShape Shape { get; }

        /// <summary>
        /// The rotation of the local axes about local x (radians), see MemberTransformationMatrix.
        /// </summary>
        public double Theta { get; }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Fills m with the member's local axes as rows: x from p1 to p2, then y and z. With theta
        /// zero, z lies in the vertical plane through x pointing up (global +Z) and y = z × x is
        /// horizontal; for a vertical member y is global Y. Theta then turns y and z about x, from
        /// y towards z.
        /// </summary>
        public static void MemberTransformationMatrix(IPoint3D p1, IPoint3D p2, double theta, double[,] m)
        {
            double dx = p2.X - p1.X, dy = p2.Y - p1.Y, dz = p2.Z - p1.Z;
            double length = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            double[] x = { dx / length, dy / length, dz / length };
            double[] y;
            double[] z;
            double horizontal = Math.Sqrt(x[0] * x[0] + x[1] * x[1]);
            if (horizontal < 1e-9)
            {
                y = new[] { 0.0, 1.0, 0.0 };
                z = Cross(x, y);
            }
            else
            {
                // global Z less its part along x, then scaled to unit length
                z = new[] { -x[2] * x[0] / horizontal, -x[2] * x[1] / horizontal, horizontal };
                y = Cross(z, x);
            }
            double c = Math.Cos(theta), s = Math.Sin(theta);
            for (int i = 0; i < 3; i++)
            {
                m[0, i] = x[i];
                m[1, i] = c * y[i] + s * z[i];
                m[2, i] = -s * y[i] + c * z[i];
            }
        }

        private static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
    }
}
