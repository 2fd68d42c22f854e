/*
 * Describes a rectangular section that adds only a flag telling whether it is square.
 */
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {
  public interface IRectangle : ICrossSectionProperties { 
    bool IsSquare { get; }
  }

}
