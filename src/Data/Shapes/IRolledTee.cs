/*
 * Extends ITee with the details of a rolled tee: three fillet radii, flange thickness at two
 * points, and web thickness at the top and bottom. It then lists a single flange thickness and a
 * single web thickness as derived dimensions, alongside the measured pairs. All three radii may be
 * zero, while all four measured thicknesses must be positive.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {
  public interface IRolledTee : ITee {
    #region Properties: Section Dimensions

    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Center Fillet, r1" )]
    [Description( "Radius of the fillet at the intersection of the flange and web, length units." )]
    double CenterFillet { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Flange Fillet, r2" )]
    [Description( "Radius of the fillet at the end of the flange, length units." )]
    double FlangeFillet { get; }
    /// <summary>
    /// The web fillet sits at the bottom of the web, whereas the other two radii are at the flange.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Web Fillet, r3" )]
    [Description( "Radius of the fillet at the bottom of the web, length units." )]
    double WebFillet { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Flange Thickness 1" )]
    [Description( "Flange thickness where the flange intersects the center fillet, length units." )]
    double FlangeCenterThickness { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Flange Thickness 2" )]
    [Description( "Flange thickness at the edge, or where the flange intersects the flange fillet, length units." )]
    double FlangeEdgeThickness { get; }
    /// <summary>
    /// Web thickness is given at the top and bottom so a tapered web can be described, and Web
    /// Thickness 1 is the top value.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Web Thickness 1" )]
    [Description( "Thickness at the top of the web, length units." )]
    double TopWebThickness { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Web Thickness 2" )]
    [Description( "Thickness at the bottom of the web, length units." )]
    double BottomWebThickness { get; }

    #endregion

    #region Properties: Derived Dimensions

    /// <summary>
    /// Both derived values stand apart from the measured pairs and carry only a Category attribute,
    /// so reflection on them finds no unit or range.
    /// </summary>
    [Category( "Derived Dimensions" )]
    double FlangeThickness { get; }
    [Category( "Derived Dimensions" )]
    double WebThickness { get; }

    #endregion
  }
}
