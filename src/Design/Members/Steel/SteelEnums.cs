/*
 * Collects steel design options for composite construction, concrete weight, deck orientation,
 * seismic compactness and ductility, stud type, torsion end conditions and twist components. Each
 * enum numbers its members from 0 in declared order.
 */
namespace IXRARIX.Design.Members.Steel
{
    public enum CompositeConstructionType { Shored, Unshored_Approximate, Unshored_DefinedLoads };

    public enum ConcreteWeight { N150, L120, L115, L110, L105, L100, L095, L090 };

    public enum MetalDeck { None, Perpendicular, Parallel };

    public enum SeismicCompact2005 { NoRequirements, SpecialMomentFrame, BucklingRestBracedFrame, OtherSystem };

    public enum SeismicDuctility2010 { Not, Highly, Moderate };

    public enum Stud { C34, C45, C56, H12, H58, H34, H78, H10 };

    public enum TorsionBC { Pinned, Fixed, Free };

    public enum Twist { Phi, Phi1, Phi2, Phi3 };
}
