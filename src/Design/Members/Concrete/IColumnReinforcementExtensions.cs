using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// Pattern and summary text of column reinforcement.
    /// </summary>
    public static class IColumnReinforcementExtensions
    {
        public static bool IsRectanglePattern(this IColumnReinforcement reinf)
        {
            return reinf is ColumnReinforcement c ? c.IsRectangle : throw new IXRARIXException("Add a new column reinforcement type?");
        }

        /// <summary>
        /// "10-#8 (4 x 3)" for a rectangular pattern (bars along the width x along the depth),
        /// "8-#8" for a circular one.
        /// </summary>
        public static string LongitudinalBarDetails(this IColumnReinforcement reinf)
        {
            var text = reinf.TotalBarCount + "-" + Rebar.Name(reinf.BarSize);
            return reinf.IsRectanglePattern() && reinf is ColumnReinforcement c ? text + " (" + c.BarsAlongWidth + " x " + c.BarsAlongDepth + ")" : text;
        }

        /// <summary>
        /// "#3 Ties @ 12 in" or "#4 Spiral @ 3 in".
        /// </summary>
        public static string ConfinementBarDetails(this IColumnReinforcement reinf)
        {
            return Rebar.Name(reinf.ConfinementSize) + (reinf.IsConfinementSpiral ? " Spiral @ " : " Ties @ ")
                + Unit.show(ETUnit.LENGTH_SMALL_UNIT, reinf.ConfinementSpacing);
        }

        /// <summary>
        /// The area of all longitudinal bars.
        /// </summary>
        public static double LongitudinalAs(this IColumnReinforcement reinf)
        {
            return reinf.TotalBarCount * Rebar.RebarArea(reinf.BarSize);
        }
    }
}
