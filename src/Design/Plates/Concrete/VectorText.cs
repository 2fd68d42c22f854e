using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// Text of a direction vector for the slab grid.
    /// </summary>
    public static class VectorText
    {
        /// <summary>
        /// "(1, 0.5, 0)": the unitless components in the given format.
        /// </summary>
        public static string PrintVector(this ImmutableVector vector, ETUnitFormat format)
        {
            return "(" + Unit.show(ETUnit.UNITLESS_UNIT, vector.X, format, -1, ETShowUnit.NO_UNIT) + ", "
                + Unit.show(ETUnit.UNITLESS_UNIT, vector.Y, format, -1, ETShowUnit.NO_UNIT) + ", "
                + Unit.show(ETUnit.UNITLESS_UNIT, vector.Z, format, -1, ETShowUnit.NO_UNIT) + ")";
        }
    }
}
