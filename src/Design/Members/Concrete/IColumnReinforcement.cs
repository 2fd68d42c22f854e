/*
 * Describes a column's longitudinal bars and its ties or spiral. It offers value equality,
 * With-style setters that return a reinforcement object, conversion between unit systems, error
 * reporting and binary writing.
 */
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Concrete
{
    public interface IColumnReinforcement : System.IEquatable<IColumnReinforcement>
    {
        RebarSize BarSize { get; }
        int TotalBarCount { get; }
        double MainFy { get; }

        RebarSize ConfinementSize { get; }
        double ConfinementSpacing { get; }
        double ConfinementFy { get; }

        bool IsConfinementSpiral { get; }

        /// <summary>
        /// Each With method hands back an IColumnReinforcement, so callers should use the returned
        /// object rather than assume this one changed.
        /// </summary>
        IColumnReinforcement WithBarSize(RebarSize barSize);
        IColumnReinforcement WithMainFy(double Fy);
        IColumnReinforcement WithConfinementSize(RebarSize barSize);
        IColumnReinforcement WithConfinementSpacing(double spacing);
        IColumnReinforcement WithConfinementFy(double Fy);

        IColumnReinforcement ToMetric();
        IColumnReinforcement ToImperial();

        string Error();
        /// <summary>
        /// Checks the bar pattern against a given section, separately from the section-independent
        /// Error above.
        /// </summary>
        string ShapePatternError(IXRARIX.Data.Shapes.ISection section);

        void Write(System.IO.BinaryWriter stream);
    }
}
