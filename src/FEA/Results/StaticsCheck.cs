using System;
using IXRARIX.Core.Engineering;

namespace IXRARIX.FEA.Results
{
    /// <summary>
    /// The sums of the applied loads and of the support reactions of a result case, per global
    /// degree of freedom: forces along DX, DY, DZ and moments about the origin for RX, RY, RZ.
    /// Reactions are the forces the supports put on the structure, so in equilibrium each
    /// Balance (applied plus reaction) is zero.
    /// </summary>
    public class StaticsCheck
    {
        private readonly double[] mApplied;
        private readonly double[] mReaction;

        /// <param name="applied">six sums in GlobalDOF order</param>
        /// <param name="reaction">six sums in GlobalDOF order</param>
        public StaticsCheck(double[] applied, double[] reaction)
        {
            mApplied = applied;
            mReaction = reaction;
        }

        public double Applied(GlobalDOF dof) => mApplied[dof.Index()];

        public double Reaction(GlobalDOF dof) => mReaction[dof.Index()];

        public double Balance(GlobalDOF dof) => Applied(dof) + Reaction(dof);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The balance as a percentage of the larger of the applied sum and the reaction sum; zero
        /// when the balance is below 1e-9 of the largest sum of its kind (forces or moments).
        /// </summary>
        public double PercentError(GlobalDOF dof)
        {
            int first = DegreesOfFreedom.IsRotation(dof) ? 3 : 0;
            double scale = 0.0;
            for (int i = first; i < first + 3; i++)
            {
                scale = Math.Max(scale, Math.Max(Math.Abs(mApplied[i]), Math.Abs(mReaction[i])));
            }
            double balance = Math.Abs(Balance(dof));
            if (balance <= 1e-9 * scale)
                return 0.0;
            return 100.0 * balance / Math.Max(Math.Abs(Applied(dof)), Math.Abs(Reaction(dof)));
        }
    }
}
