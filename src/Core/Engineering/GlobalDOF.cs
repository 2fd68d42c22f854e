namespace IXRARIX.Core.Engineering
{
    /// <summary>
    /// The six global degrees of freedom of a node: three translations, then three rotations.
    /// </summary>
    public enum GlobalDOF
    {
        DX,
        DY,
        DZ,
        RX,
        RY,
        RZ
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
