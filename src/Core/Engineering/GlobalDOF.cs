using System;

namespace IXRARIX.Core.Engineering
{
    /// <summary>
    /// The six global degrees of freedom of a node: three translations, then three rotations.
    /// They are flags, so that one value tells which of them a support restrains.
    /// </summary>
    [Flags]
    public enum GlobalDOF
    {
        None = 0,
        DX = 1,
        DY = 2,
        DZ = 4,
        RX = 8,
        RY = 16,
        RZ = 32
    }

    public static class DegreesOfFreedom
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// True for RX, RY and RZ.
        /// </summary>
        public static bool IsRotation(GlobalDOF dof) => dof >= GlobalDOF.RX;

        //--------------------------------------------------------------------------
        /// <summary>
        /// The place of a single degree of freedom in GlobalDOF order (DX gives 0, RZ gives 5),
        /// for arrays of six values.
        /// </summary>
        public static int Index(this GlobalDOF dof) => System.Numerics.BitOperations.Log2((uint)dof);
    }
}
