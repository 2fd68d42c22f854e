namespace IXRARIX.FEA.Model
{
    /// <summary>
    /// An isotropic material: elastic modulus, Poisson's ratio, thermal coefficient and unit weight
    /// (zero when the objects made of it carry no self weight). The engine reads only the unit
    /// weight; the others are accepted as the callers give them.
    /// </summary>
    public class Material
    {
        public Material(string name, double e, double nu, double alpha, double gamma)
        {
            Name = name;
            Gamma = gamma;
        }

        public string Name { get; }
        public double Gamma { get; }
    }

    /// <summary>
    /// The section of a member. Of the section properties the engine reads only the area (for
    /// self weight); the others are accepted as the callers give them.
    /// </summary>
    public class MemberShape
    {
        public MemberShape(double area, double iz, double iy, double j, double? cw, double s2Plus, double s2Minus,
            double s1Minus, double s1Plus, double shearArea2, double shearArea1, string name)
        {
            Area = area;
            Name = name;
        }

        public double Area { get; }
        public string Name { get; }
    }
}
