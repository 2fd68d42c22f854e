/*
 * Adds inside and outside corner fillet radii to the rectangular tube contract, and zero is
 * allowed for both.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {
  
  public interface IRolledRectangularTube : IRectangularTube {
    #region Properties: Section Dimensions

    /// <summary>
    /// The inside and outside radii are independent values, and nothing here relates them to each
    /// other or to Thickness.
    /// </summary>
    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Inside Fillet, r1" )]
    [Description( "Radius of the inside corner fillets, length units." )]
    double InsideFillet { get; }

    [Category( "Dimensions" )]
    [Units( ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE )]
    [DisplayName( "Outside Fillet, r2" )]
    [Description( "Radius of the outside corner fillets, length units." )]
    double OutsideFillet { get; }

    #endregion
  }

}
