using IXRARIX.Core.Interfaces;

namespace IXRARIX.FEA.Model
{
    /// <summary>
    /// The restrained degrees of freedom of a node; Fixed restrains all six.
    /// </summary>
    [System.Flags]
    public enum SupportDOFs
    {
        None = 0,
        Fixed = 0x3F
    }

    /// <summary>
    /// A node of the analysis model, with six degrees of freedom.
    /// </summary>
    public class Node : ModelObject, IPoint3D
    {
        public Node(string name, IPoint3D location, bool fixedSupport) : base(name)
        {
            X = location.X;
            Y = location.Y;
            Z = location.Z;
            Support = fixedSupport ? SupportDOFs.Fixed : SupportDOFs.None;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public SupportDOFs Support { get; private set; }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Restrains the given degrees of freedom as well as those already restrained.
        /// </summary>
        public void AddSupport(SupportDOFs dofs)
        {
            Support |= dofs;
        }

        public override string ToString() => ProductID;
    }
}
