using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// The project criteria the model works with (Criteria implements them).
    /// </summary>
    public interface IModelCriteria
    {
        /// <summary>
        /// Points closer than this are one point.
        /// </summary>
        double NodalTolerance { get; }

        Cartesian VerticalDirection { get; }

        int ApproximateElementCount { get; }

        ModelBoundary.OverlapThickness OverlapThicknessType { get; }
    }
}
