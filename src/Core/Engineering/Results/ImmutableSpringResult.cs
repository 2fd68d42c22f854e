namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// A spring's result in one result case: the force (or moment) the spring puts on its node
    /// along (or about) its axis, and the node's displacements.
    /// </summary>
    public sealed class ImmutableSpringResult
    {
        private readonly double[] mDisplacements;

        /// <param name="displacements">the node displacement for each GlobalDOF, in order</param>
        public ImmutableSpringResult(double localForce, double[] displacements)
        {
            LocalForce = localForce;
            mDisplacements = displacements;
        }

        public double LocalForce { get; }

        public double Displacement(GlobalDOF dof) => mDisplacements[dof.Index()];
    }
}
