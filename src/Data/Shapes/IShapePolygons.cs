/*
 * Returns an outline or hole part as a polygon; OutlinePolygon defaults to part 0, and HolePolygon
 * needs an explicit part number.
 */
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Shapes {
  public interface IShapePolygons : IShapeOutline {
    IPolygon3D OutlinePolygon( int partNumber = 0 );
    IPolygon3D HolePolygon( int partNumber );
  }
}
