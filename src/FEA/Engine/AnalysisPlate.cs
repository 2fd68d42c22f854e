using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.FEA.Engine
{
    public static class AnalysisPlate
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// The area of a flat three or four corner plate that belongs to each corner: the part
        /// bounded by the corner, the midpoints of its two edges and the mean of the corners. The
        /// parts add up to the plate area; on a triangle each is a third, on a parallelogram a
        /// quarter.
        /// </summary>
        /// <param name="name">the plate's name, for messages</param>
        public static void CalculateTributaryAreas(IEnumerable<IPoint3D> corners, out double[] tributary, string name)
        {
            var p = corners.Select(c => new[] { c.X, c.Y, c.Z }).ToList();
            int n = p.Count;
            Core.Utility.Debugging.AssertCondition(n == 3 || n == 4, "plate " + name + " must have three or four corners");
            var centre = Enumerable.Range(0, 3).Select(k => p.Average(c => c[k])).ToArray();
            tributary = new double[n];
            for (int i = 0; i < n; i++)
            {
                var next = Mid(p[i], p[(i + 1) % n]);
                var previous = Mid(p[i], p[(i + n - 1) % n]);
                tributary[i] = TriangleArea(p[i], next, centre) + TriangleArea(p[i], centre, previous);
            }
        }

        private static double[] Mid(double[] a, double[] b) => new[] { (a[0] + b[0]) / 2, (a[1] + b[1]) / 2, (a[2] + b[2]) / 2 };

        private static double TriangleArea(double[] a, double[] b, double[] c)
        {
            double ux = b[0] - a[0], uy = b[1] - a[1], uz = b[2] - a[2];
            double vx = c[0] - a[0], vy = c[1] - a[1], vz = c[2] - a[2];
            double x = uy * vz - uz * vy, y = uz * vx - ux * vz, z = ux * vy - uy * vx;
            return 0.5 * System.Math.Sqrt(x * x + y * y + z * z);
        }
    }
}
