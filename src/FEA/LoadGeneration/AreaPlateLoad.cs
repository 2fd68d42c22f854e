using IXRARIX.Core.Engineering;
using IXRARIX.FEA.Load;

namespace IXRARIX.FEA.LoadGeneration
{
    /// <summary>
    /// The part of an area load that falls on one plate: a pressure along global Z that varies
    /// linearly over the plate, given at its corners in node order, with the same force and the
    /// same moments as the load on the part of the plate it covers.
    /// </summary>
    public class AreaPlateLoad
    {
        private readonly double[] mCornerPressures;
        private readonly double mForce;
        private readonly double mMomentX;
        private readonly double mMomentY;

        /// <param name="force">the force along global Z</param>
        /// <param name="momentX">its moment about the global X axis</param>
        /// <param name="momentY">its moment about the global Y axis</param>
        public AreaPlateLoad(int plateID, double[] cornerPressures, double force, double momentX, double momentY)
        {
            PlateID = plateID;
            mCornerPressures = cornerPressures;
            mForce = force;
            mMomentX = momentX;
            mMomentY = momentY;
        }

        public int PlateID { get; }

        /// <summary>
        /// The force along DZ, the moments about the axes through the origin for RX and RY, zero
        /// for the other directions.
        /// </summary>
        public double Resultant(GlobalDOF dof)
        {
            switch (dof)
            {
                case GlobalDOF.DZ:
                    return mForce;
                case GlobalDOF.RX:
                    return mMomentX;
                case GlobalDOF.RY:
                    return mMomentY;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// The analysis load on plate (the analysis plate of PlateID), times factor.
        /// </summary>
        public PlateLoad ToFEA(string name, Model.Plate plate, double factor)
        {
            var pressures = new double[mCornerPressures.Length];
            for (int i = 0; i < pressures.Length; i++)
                pressures[i] = mCornerPressures[i] * factor;
            return new PlateLoad(name, plate, GlobalDOF.DZ, pressures);
        }
    }
}
