/*
 * Adds two fillet radii to the zee contract for rolled zee sections: one where the web meets the
 * flange and one at the flange end.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {

  public interface IRolledZee : IZee {
    #region Properties: Section Dimensions

    /// <summary>
    /// NOT_NEGATIVE_VALUE on both radii makes a zero radius valid.
    /// </summary>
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

    #endregion
  }

}
