using System;

namespace IXRARIX.Core.Engineering
{
    /// <summary>
    /// The six global degrees of freedom of a node: three translations, then three rotations.
    /// They are flags, so that a support tells by one value which of them it restrains.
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
    }
}
