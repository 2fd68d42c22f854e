/*
 * Describes a solid circular section by its diameter alone, adding it to the shared cross-section
 * properties.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {

  public interface ICircle : ICrossSectionProperties {
    #region Properties: Section Dimensions

    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [Abbreviation( "d" )]
    [DisplayName( "Diameter" )]
    [Description( "Diameter of the circular section, length units." )]
    double Diameter { get; }

    #endregion

    #region Properties: Derived Dimensions

    /// <summary>
    /// Depth and Width are redeclared with only a Category attribute, hiding the inherited members,
    /// so reading ICircle's own properties by reflection finds no unit or range on them.
    /// </summary>
    [Category( "Derived Dimensions" )]
    double Depth { get; }

    [Category( "Derived Dimensions" )]
    double Width { get; }

    #endregion
  }

}
