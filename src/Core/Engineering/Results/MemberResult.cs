using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// Member internal forces in the member's local axes: axial, the two shears, torsion and the
    /// two bending moments.
    /// </summary>
    public enum MemberForce
    {
        Fx,
        Vy,
        Vz,
        Mx,
        My,
        Mz
    }

    /// <summary>
    /// Bending stresses at the extreme fibres: Fbmy/Fbpy on the minus/plus local y side, Fbmz/Fbpz
    /// on the minus/plus local z side.
    /// </summary>
    public enum MemberStress
    {
        Fbmy,
        Fbpy,
        Fbmz,
        Fbpz
    }

    /// <summary>
    /// Member displacements in the global axes.
    /// </summary>
    public enum MemberDisplacement
    {
        GlobalDX,
        GlobalDY,
        GlobalDZ
    }

    /// <summary>
    /// Which result case a value belongs to.
    /// </summary>
    public interface IWhen
    {
        string ResultCase { get; }
    }

    /// <summary>
    /// The results of one member in one result case at its result locations (stations), which run
    /// from the start (offset 0) to the end (offset Length).
    /// </summary>
    public interface IMemberResult
    {
        string MemberName { get; }
        ILine3D UndisplacedLocation { get; }
        double Length { get; }
        int Locations { get; }

        /// <summary>
        /// The distance of a location from the member start.
        /// </summary>
        double Offset(int location);

        double this[MemberForce type, int location] { get; }
        double this[MemberStress type, int location] { get; }
        double this[MemberDisplacement type, int location] { get; }

        IWhen When(MemberForce type, int location);
        IWhen When(MemberStress type, int location);
        IWhen When(MemberDisplacement type, int location);
    }
}
