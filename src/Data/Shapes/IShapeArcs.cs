/*
 * Returns each outline part or hole part of a shape as a sequence of 2D arcs, chosen by part
 * number.
 */
using System.Collections.Generic;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Shapes {
  public interface IShapeArcs : IShapeOutline {
    IEnumerable<IArc2D> Outline( int partNumber );
    IEnumerable<IArc2D> Hole( int partNumber );
  }
}
