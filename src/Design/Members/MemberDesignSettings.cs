/*
 * Holds the enums that pick a member design kind, how far checks go, allowable or strength design,
 * and the deflection measure. It also holds the single-method contract a design process uses to
 * produce a member check.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Design.Members
{
    public enum MemberDesignType
    {
        ConcreteColumn,
        ConcreteBeam,
        Generic,
        ColdForm,
        Wood,
        Steel,
        Aluminum
    };

    public enum CheckLevel { ToFailure, EachLimitState, All };

    public enum SpecificationLevel { Allowable, Strength };

    public enum DeflectionType
    {
        MemberSpanRatio,

        MemberDeflection,

        TotalSpanRatio,

        TotalDeflection
    }

    public interface IDesignProcess
    {
        Results.MemberCheck CalculateUnity();
    }
}
