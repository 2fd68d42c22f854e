using IXRARIX.Core.Geometry;

namespace IXRARIX.Data.Shapes.Database
{
    /// <summary>
    /// A doubly symmetric I-shape (W, S, M, HP) of the database: depth d, flange width bf, web and
    /// flange thicknesses tw and tf, and the published A, Ix, Iy, Sx, Sy, J and Cw. x is the major
    /// principal axis; it is drawn without its fillets.
    /// </summary>
    public sealed class DB_I_Shape : DB_Base
    {
        public DB_I_Shape(string path, string defaultMaterial, double d, double bf, double tw, double tf,
            double area, double ix, double iy, double sx, double sy, double j, double cw)
            : base(path, defaultMaterial, Outline(d, bf, tw, tf))
        {
            D = d;
            Bf = bf;
            Tw = tw;
            Tf = tf;
            Area = area;
            I1 = ix;
            I2 = iy;
            S1Plus = S1Minus = sx;
            S2Plus = S2Minus = sy;
            J = j;
            Cw = cw;
        }

        public double D { get; }
        public double Bf { get; }
        public double Tw { get; }
        public double Tf { get; }

        private static Point3D[] Outline(double d, double bf, double tw, double tf)
        {
            double x = bf / 2, y = d / 2, w = tw / 2, f = d / 2 - tf;
            return new[]
            {
                new Point3D(-x, -y), new Point3D(x, -y), new Point3D(x, -f), new Point3D(w, -f), new Point3D(w, f), new Point3D(x, f),
                new Point3D(x, y), new Point3D(-x, y), new Point3D(-x, f), new Point3D(-w, f), new Point3D(-w, -f), new Point3D(-x, -f)
            };
        }
    }
}
