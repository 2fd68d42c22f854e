/*
 * Adds two fillet radii of a rolled angle to IAngle: one where the legs meet and one at the leg
 * ends.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {
  
  public interface IRolledAngle : IAngle {
    #region Properties: Section Dimensions

    /// <summary>
    /// Both radii use NOT_NEGATIVE_VALUE, so a zero radius is within the declared range.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Center Fillet, r1" )]
    [Description( "Radius of the fillet at the intersection of the legs, length units." )]
    double CenterFillet { get; }

    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Edge Fillet, r2" )]
    [Description( "Radius of the fillets at the ends of the legs, length units." )]
    double EdgeFillet { get; }

    #endregion
  }

}
