using System.Collections.Generic;

namespace IXRARIX.FEA.Model
{
    /// <summary>
    /// A flat three or four node plate element of constant thickness; a membrane-only plate takes
    /// no bending.
    /// </summary>
    public class Plate : ModelObject
    {
        public Plate(string name, IReadOnlyList<Node> nodes, double thickness, Material material, bool membraneOnly) : base(name)
        {
            Core.Utility.Debugging.AssertCondition(nodes.Count == 3 || nodes.Count == 4, "a plate has three or four nodes");
            Nodes = nodes;
            Thickness = thickness;
            Material = material;
            MembraneOnly = membraneOnly;
        }

        /// <summary>
        /// The corner nodes in order round the plate.
        /// </summary>
        public IReadOnlyList<Node> Nodes { get; }
        public double Thickness { get; }
        public Material Material { get; }
        public bool MembraneOnly { get; }
    }
}
