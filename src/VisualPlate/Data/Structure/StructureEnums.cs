using IXRARIX.Core.Engineering;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// What a member is in the model: a beam (line stiffener) or a wall (line support).
    /// </summary>
    public enum MemberSource
    {
        LineStiffener,
        LineSupport
    }

    public enum LineSupportType
    {
        Fixed,
        Pinned,
        Free,
        Spring
    }

    public enum PointSupportType
    {
        Fixed,
        Free,
        SpecifiedK
    }

    public enum LoadPointShape
    {
        Square,
        Rectangle,
        Circle,
        Octagon
    }

    /// <summary>
    /// Where a point lies on the model's plate (Model.PerimeterLocationStatus).
    /// </summary>
    public enum ETVertexLocation
    {
        Interior,
        Edge,
        Corner,
        Outside_Boundary
    }

    /// <summary>
    /// A line or point support as the stability check sees it: the degrees of freedom it
    /// restrains; null when it restrains none.
    /// </summary>
    public interface ISupport
    {
        GlobalDOF? Fixity { get; }
    }
}
