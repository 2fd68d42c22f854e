/*
 * Describes a cold-formed shape as an analysis blob with the name of its design file, an overall
 * depth and width, and a validity check that returns text rather than a flag.
 */
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes {

  /// <summary>
  /// This interface extends IAnalysisBlob directly, not ICrossSectionProperties, so it repeats
  /// Depth and Width with the same metadata and cannot be passed where cross-section properties are
  /// expected.
  /// </summary>
  public interface IColdFormedShape : IAnalysisBlob {
    #region General Stuff

    [Description( "Name of the .scl or .cfsl file containing this shape's cold formed design information." )]
    string CFSPath { get; }

    #endregion
    #region Section Dimensions

    [Category( "Dimensions" )]
    [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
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

    #region Methods

    string IsValid();

    #endregion
  }

}
