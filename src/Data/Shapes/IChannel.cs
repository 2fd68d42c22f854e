/*
 * Declares the read-only contract for channel sections: web and flange thicknesses, two optional
 * warping values and a derived kdes, on top of the shared cross-section properties. Every member
 * is a getter, and the attributes only attach category, unit, abbreviation, display name and
 * description metadata to each value.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {
  
  public interface IChannel : ICrossSectionProperties {
    #region Properties: Section Dimensions
    /// <summary>
    /// POSITIVE_VALUE puts zero outside the declared range for both thicknesses, while the fillet
    /// radii in rolled subtypes use NOT_NEGATIVE_VALUE and may be zero.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [Abbreviation( "tw" )]
    [DisplayName( "Web Thickness" )]
    [Description( "Thickness of the web, length units." )]
    double WebThickness { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [Abbreviation( "tf" )]
    [DisplayName( "Flange Thickness" )]
    [Description( "Average thickness of the flange, length units." )]
    double FlangeThickness { get; }
    #endregion

    #region Properties: Cross-Section Properties
    /// <summary>
    /// Both warping values are nullable, so an implementation may return null and callers must
    /// check before using either one.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.AREA_SMALL_UNIT )]
    [DisplayName( "Wno" )]
    [Description( "Maximum value of the normalized warping function (see AISC Design Guide 9), length^2 units." )]
    double? Wno { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.INERTIA_UNIT )]
    [DisplayName( "SwMax" )]
    [Description( "Maximum value of the warping statical moment function (see AISC Design Guide 9), length^4 units." )]
    double? SwMax { get; }
    #endregion

    #region Properties: Derived Dimensions
    [Category( "Derived Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "kdes" )]
    [Description( "Design distance from the outer face of the flange to the intersection of the web and fillet, length units." )]
    double Kdes { get; }
    #endregion
  }

}
