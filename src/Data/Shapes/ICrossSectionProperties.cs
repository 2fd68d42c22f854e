/*
 * Defines the read-only section properties that the channel, circle, pipe, tube, double angle and
 * other shape interfaces build on: overall size, second moments, elastic and plastic moduli, radii
 * of gyration, shear-center data and centroid position. Dimensions are constrained to positive
 * values, while computed properties carry a unit but no range. Coordinates use two origins: the
 * centroid is measured from the shape's extreme left and bottom, and shear-center values are
 * measured from the centroid. Four members are nullable and may be absent.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {

  public interface ICrossSectionProperties : IAnalysisBlob {
    #region Dimensions

    /// <summary>
    /// Depth runs along Y and Width along X, which is why the x-axis moduli below are split into
    /// positive and negative y directions.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Depth" )]
    [Description( "Overall length in the Y direction, length units." )]
    [Abbreviation( "d" )]
    double Depth { get; }

    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Width" )]
    [Description( "Overall length in the X direction, length units." )]
    [Abbreviation( "b" )]
    double Width { get; }

    #endregion

    #region Cross Section Properties

    /// <summary>
    /// No range is declared because a product of inertia can be negative, and it is zero for a
    /// section symmetric about either centroidal axis.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.INERTIA_UNIT )]
    [DisplayName( "Ixy" )]
    [Description( "Product of inertia about the centroidal x and y axes, length^4 units." )]
    double Ixy { get; }

    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.INERTIA_UNIT )]
    [DisplayName( "Ix" )]
    [Description( "Moment of inertia about the centroidal x axis, length^4 units." )]
    double Ix { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.INERTIA_UNIT )]
    [DisplayName( "Iy" )]
    [Description( "Moment of inertia about the centroidal y axis, length^4 units." )]
    double Iy { get; }
    /// <summary>
    /// About the centroid the polar moment equals Ix plus Iy, for example 100 + 40 = 140.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.INERTIA_UNIT )]
    [DisplayName( "Ip" )]
    [Description( "Polar moment of inertia about the centroid, length^4 units." )]
    double Ip { get; }
    /// <summary>
    /// The plus and minus moduli differ when the centroid is off mid-depth: each is the inertia
    /// divided by the distance to that extreme fiber, so Ix 120 with 4 to the top and 6 to the
    /// bottom gives 30 and 20.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.SECTION_MODULUS_UNIT )]
    [DisplayName( "Sxplus" )]
    [Description( "Elastic Section Modulus about the x axis in the positive y direction, length^3 units." )]
    double SxPlus { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.SECTION_MODULUS_UNIT )]
    [DisplayName( "Sxminus" )]
    [Description( "Elastic Section Modulus about the x axis in the negative y direction, length^3 units." )]
    double SxMinus { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.SECTION_MODULUS_UNIT )]
    [DisplayName( "Syplus" )]
    [Description( "Elastic Section Modulus about the y axis in the positive x direction, length^3 units." )]
    double SyPlus { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.SECTION_MODULUS_UNIT )]
    [DisplayName( "Syminus" )]
    [Description( "Elastic Section Modulus about the y axis in the negative x direction, length^3 units." )]
    double SyMinus { get; }
    /// <summary>
    /// Plastic moduli are taken about plastic neutral axes, which need not pass through the
    /// centroid used by the elastic moduli.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.SECTION_MODULUS_UNIT )]
    [DisplayName( "Zx" )]
    [Description( "Plastic section modulus about the x plastic neutral axis, length^3 units." )]
    double Zx { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.SECTION_MODULUS_UNIT )]
    [DisplayName( "Zy" )]
    [Description( "Plastic section modulus about the y plastic neutral axis, length^3 units." )]
    double Zy { get; }
    /// <summary>
    /// The value is nullable and measured from the centroid, so the shear center's position from
    /// the left edge is CentroidX plus ShearCenterX, e.g. 5 + 1.2 = 6.2.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "Xsc" )]
    [Description( "X coordinate of the shear center relative to the centroid, length units." )]
    double? ShearCenterX { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "Ysc" )]
    [Description( "Y coordinate of the shear center relative to the centroid, length units." )]
    double? ShearCenterY { get; }
    /// <summary>
    /// Gives the same shear center in the principal axes as a 3D point, instead of two nullable
    /// values.
    /// </summary>
    [Category("Cross-Section Properties")]
    [Units(ETUnit.LENGTH_SMALL_UNIT)]
    [DisplayName("Principal S.C.")]
    [Description("Coordinate of the shear center, relative to the centroid,\r\nin the principal coordinate system.")]
    IPoint3D PrincipalShearCenter { get; }
    /// <summary>
    /// r1 and r2 use the principal axes and rx and ry use the centroidal x and y axes; the two
    /// pairs describe the same axes only when Ixy is zero.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "r1" )]
    [Description( "Radius of gyration about the major principal axis, length units." )]
    double R1 { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "r2" )]
    [Description( "Radius of gyration about the minor principal axis, length units." )]
    double R2 { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "rx" )]
    [Description( "Radius of gyration about the x axis, length units." )]
    double Rx { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "ry" )]
    [Description( "Radius of gyration about the y axis, length units." )]
    double Ry { get; }
    /// <summary>
    /// Ro is nullable like the shear-center coordinates it is measured about, and H is described as
    /// derived from it, so callers should handle null on each.
    /// </summary>
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "ro" )]
    [Description( "Polar radius of gyration about the shear center, length units." )]
    double? Ro { get; }
    [Category( "Cross-Section Properties" )]
    [Units( ETUnit.UNITLESS_UNIT )]
    [DisplayName( "H" )]
    [Description( "AISC flexural constant, derived from the polar radius of gyration about the shear center (see AISC 360 E4, unitless.)" )]
    double? H { get; }
    /// <summary>
    /// This coordinate is measured from the extreme left side rather than from the centroid, so for
    /// a symmetric shape 10 wide it is 5.
    /// </summary>
    [Category("Cross-Section Properties")]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "Xc" )]
    [Description( "X coordinate of the cross-section's centroid relative to the extreme left side of the shape, length units." )]
    double CentroidX { get; }
    [Category("Cross-Section Properties")]
    [Units( ETUnit.LENGTH_SMALL_UNIT )]
    [DisplayName( "Yc" )]
    [Description( "Y coordinate of the cross-section's centroid relative to the extreme bottom of the shape, length units." )]
    double CentroidY { get; }

    #endregion
  }

}
