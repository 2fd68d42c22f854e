/*
 * Defines bracing location and type choices and how extremes are picked. It also defines a taper
 * contract that clones itself and yields the section at a given offset.
 */
using IXRARIX.Design.Results;
using IXRARIX.Data.Shapes;

namespace IXRARIX.Design.Members.Model
{
    public enum BraceLocation { TopLateral, BottomLateral, Strong };

    public enum BraceType
    {
        Unbraced, Specified, Fraction, Continuous, MidPoint, ThirdPoint, QuarterPoint, InteriorNode
    };

    public enum ExtremeMethod { Minimum, Maximum, Absolute, Negative, Positive };

    public interface IDesignTaper
    {
        IDesignTaper Clone();

        ISection TaperedShape(double offset);
    }
}
