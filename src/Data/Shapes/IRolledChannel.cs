/*
 * Extends the channel contract with the fillet radii and two measured flange thicknesses of a
 * rolled channel, and repeats a flange thickness as a derived value.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {
  
  public interface IRolledChannel : IChannel {
    #region Properties: Section Dimensions

    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Center Fillet, r1" )]
    [Description( "Radius of the fillet at the intersection of the flange and web, length units." )]
    double CenterFillet { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Edge Fillet, r2" )]
    [Description( "Radius of the fillet at the end of the flange, length units." )]
    double EdgeFillet { get; }
    /// <summary>
    /// Flange thickness is given at two points, where the flange meets the center fillet and at the
    /// edge, so the two values may differ on a flange whose thickness varies.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Flange Thickness 1" )]
    [Description( "Thickness of the flange where the flange intersects the center fillet, length units." )]
    double FlangeCenterThickness { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Flange Thickness 2" )]
    [Description( "Thickness of the flange at the at the edge, or where the flange intersects the edge fillet, length units." )]
    double FlangeEdgeThickness { get; }
    #endregion

    #region Properties: Derived Dimensions

    /// <summary>
    /// FlangeThickness is redeclared under Derived Dimensions, hiding IChannel.FlangeThickness,
    /// which describes it as an average; here it is listed apart from the two measured thicknesses.
    /// </summary>
    [Category( "Derived Dimensions" )]
    double FlangeThickness { get; }

    #endregion
  }

}
