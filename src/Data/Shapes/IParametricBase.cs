/*
 * Marks sections that can produce a BaseParametricShape copy of themselves, in addition to
 * everything ISection requires.
 */
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data.Shapes.Parametric;

namespace IXRARIX.Data.Shapes {
  #region Interfaces: Parametric Shapes
  
  public interface IParametricBase : ISection {
    BaseParametricShape CloneAsParametric();
  }

  #endregion
}
