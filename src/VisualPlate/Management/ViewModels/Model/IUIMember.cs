using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    /// <summary>
    /// The view of a member whose end locations are edited (a line stiffener or a line support).
    /// </summary>
    public interface IUIMember
    {
        UILocation Location1 { get; }

        UILocation Location2 { get; }

        Member WrappedMember { get; }
    }
}
