/*
 * Describes a rectangular hollow section with a single wall thickness, its torsional constant and
 * two width-to-thickness ratios.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {

  public interface IRectangularTube : ICrossSectionProperties {
    #region Properties: Section Dimensions

    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Thickness" )]
    [Description( "Thickness of the wall, length units." )]
    [Abbreviation( "t" )]
    double Thickness { get; }

    #endregion

    #region Properties: Cross-Section Properties
    /// <summary>
    /// C is declared with length^3 units through SECTION_MODULUS_UNIT, in the same way as C on
    /// pipes.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.SECTION_MODULUS_UNIT )]
    [DisplayName( "C" )]
    [Description( "HSS torsional constant, relating to pure torsional shear stress (See AISC 360 H3), length^3 units." )]
    double C { get; }

    /// <summary>
    /// Both ratios are unitless and, by their descriptions, use the horizontal and vertical clear
    /// distances rather than the overall Width and Depth.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.UNITLESS_UNIT )]
    [DisplayName( "b/t" )]
    [Description( "Slenderness ratio for horizontal clear distance, unitless." )]
    double B_t { get; }

    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.UNITLESS_UNIT )]
    [DisplayName( "h/t" )]
    [Description( "Slenderness ratio for vertical clear distance, unitless." )]
    double Ht_t { get; }
    #endregion
  }

}
