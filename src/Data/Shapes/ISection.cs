/*
 * Combines analysis data, geometry, arc outlines and polygon outlines into one section contract,
 * along with a source, a separate drawing geometry, a name, a shape comparison and conditional
 * cloning.
 */
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Shapes {
  public interface ISection : IAnalysisBlob, IShapeGeometry, IShapeArcs, IShapePolygons {
    #region Informational Properties

    ShapeSource Source { get; }

    IShapeGeometry DrawingGeometry { get; }
    #endregion
    #region Naming Stuff
    string SectionName { get; }
    #endregion

    bool IsSameShape( ISection shape );
    ISection CloneIfMutable();
  }
}
