using IXRARIX.Core.Geometry;
using IXRARIX.Core.Utility;

using IXRARIX.Core.Engineering;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// Beam shape types. Tee and Spandrel match the shape interfaces.
    /// </summary>
    public enum ConcreteBeamType { Tee, Spandrel, Rectangle }

    public enum BeamRegion { Left, Center, Right }

    public enum BeamBarLocation { TopContinuous, TopLeft, TopRight, BottomContinuous, BottomCenter, Side }

    /// <summary>
    /// A beam section with its bars, as the beam checks of IConcreteSpec read it. Only the
    /// specification interface names it; no beam check is implemented in this library.
    /// </summary>
    public sealed class ConcreteBeamSection
    {
    }
}
