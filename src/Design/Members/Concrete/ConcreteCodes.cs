using System.Collections.Generic;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// The concrete design specifications. ACI 350 (environmental engineering structures) is
    /// offered for slabs and walls only, where its environmental parameters are edited.
    /// </summary>
    public static class ConcreteCodes
    {
        public enum Specification { ACI318_11, ACI318_14, ACI318_19, ACI350_06, ACI350_20 }

        public static IReadOnlyList<Specification> MemberSpecifications { get; } =
            new[] { Specification.ACI318_11, Specification.ACI318_14, Specification.ACI318_19 };

        public static IReadOnlyList<Specification> SlabSpecifications { get; } =
            new[] { Specification.ACI318_11, Specification.ACI318_14, Specification.ACI318_19, Specification.ACI350_06, Specification.ACI350_20 };

        public static string Name(Specification spec)
        {
            switch (spec)
            {
                case Specification.ACI318_11: return "ACI 318-11";
                case Specification.ACI318_14: return "ACI 318-14";
                case Specification.ACI318_19: return "ACI 318-19";
                case Specification.ACI350_06: return "ACI 350-06";
                case Specification.ACI350_20: return "ACI 350-20";
                default: throw new Core.Utility.IXRARIXException("Add a new concrete specification?");
            }
        }

        public static bool IsACI318Spec(Specification spec) =>
            spec == Specification.ACI318_11 || spec == Specification.ACI318_14 || spec == Specification.ACI318_19;

        public static bool IsACI350Spec(Specification spec) =>
            spec == Specification.ACI350_06 || spec == Specification.ACI350_20;

        /// <summary>
        /// The section that sets the minimum flexural reinforcement: 10.5 in the 2011/2006
        /// editions, 9.6.1 after the 2014 reorganisation.
        /// </summary>
        public static string FlexuralAsMinReference(Specification spec) =>
            Name(spec) + (spec == Specification.ACI318_11 || spec == Specification.ACI350_06 ? " 10.5" : " 9.6.1");
    }
}
