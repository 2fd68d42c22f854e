/*
 * Describes a circular hollow section by outer diameter, inner diameter and wall thickness,
 * together with the torsional constant C and the D/t ratio.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {

  public interface IPipe : ICrossSectionProperties {
    #region Properties: Section Dimensions

    /// <summary>
    /// The three dimensions are separate getters and nothing here derives one from another, so an
    /// implementation has to keep them consistent, e.g. outer 6.0 and inner 5.0 with thickness 0.5.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Outer Diameter" )]
    [Description( "Outside diameter, length units." )]
    [Abbreviation( "do" )]
    double OuterDiameter { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Inner Diameter" )]
    [Description( "Inside diameter, length units." )]
    [Abbreviation( "di" )]
    double InnerDiameter { get; }
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Thickness" )]
    [Description( "Thickness of the wall, length units." )]
    [Abbreviation( "t" )]
    double Thickness { get; }
    #endregion

    #region Properties: Cross-Section Properties
    /// <summary>
    /// C has length^3 units, so it uses SECTION_MODULUS_UNIT rather than an inertia unit.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.SECTION_MODULUS_UNIT )]
    [DisplayName( "C" )]
    [Description( "HSS torsional constant, relating to pure torsional shear stress (See AISC 360, section H3), length^3 units." )]
    double C { get; }
    /// <summary>
    /// D/t is a ratio of two lengths, e.g. 6.0 / 0.5 = 12.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [DisplayName( "D/t" )]
    [Description( "Slenderness ratio, diameter / thickness" )]
    [Units( ETUnit.UNITLESS_UNIT )]
    double D_t { get; }

    #endregion
  }

}
