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
}
