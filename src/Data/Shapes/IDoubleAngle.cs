/*
 * Describes two angles set back to back, adding the leg thickness and the gap between the legs to
 * the shared cross-section properties.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {
  
  public interface IDoubleAngle : ICrossSectionProperties {
    #region Properties: Section Dimensions

    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE )]
    [DisplayName( "Thickness" )]
    [Description( "Thickness of the legs, length units." )]
    double Thickness { get; }

    /// <summary>
    /// NOT_NEGATIVE_VALUE allows a spacing of zero, with the legs touching, whereas Thickness must
    /// be positive.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Spacing" )]
    [Description( "Spacing between back-to-back legs, length units. " )]
    double Spacing { get; }

    #endregion
  }

}
