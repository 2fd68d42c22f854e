namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// The column checks. Only the shear force set that IConcreteSpec names is here; no column
    /// check is implemented in this library.
    /// </summary>
    public static class ConcreteColumnCheckProcess
    {
        /// <summary>
        /// The shear forces of one axis a column shear check reads.
        /// </summary>
        public sealed class ShearForceSet
        {
        }
    }
}
