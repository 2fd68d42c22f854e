using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// A corner of the areas (slabs and holes); the areas that use it observe it. Areas that touch share their vertices.
    /// </summary>
    public class Vertex : PlanPoint, IMutablePoint2D, IXRARIX.Data.TwoD.IVertex
    {
        public Vertex()
            : base("vertex")
        {
        }

        public Vertex(string name, IPoint3D location)
            : base(name, location)
        {
        }

        public Vertex(double x, double y, string name)
            : base(x, y, name)
        {
        }

        public Vertex(Vertex toCopy)
            : base(toCopy)
        {
        }

        protected override string Kind => nameof(Vertex);

        public IMutablePoint2D Clone() => new Vertex(this);
    }
}
