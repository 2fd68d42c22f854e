/*
 * Groups analysis options: member load kinds, performance level, result and superposition case
 * kinds, and the static method. It also sets how the stiffness matrix is stored, either banded or
 * in compressed sparse column form.
 */
namespace IXRARIX.FEA
{
    public enum ETMemberType
    {
        NOLOAD_MEMBERTYPE,
        UNIFORM_MEMBERTYPE,
        PARTIAL_MEMBERTYPE,
        POINT_MEMBERTYPE,
        TIMESTEP_MEMBERTYPE
    }

    public enum PerformanceOption { Auto, Fast, Normal, Academic, Custom }

    public enum ResultCaseType { Static, ModeShape, DynamicResponse, TimeStep, InfluenceLine, Envelope }

    public enum StaticAnalysisMethod { FirstOrder, PDelta, AISCDirect }

    public enum StiffnessStorageType { BANDED, SPARSE_CSC }

    public enum SuperpositionCaseType { ServiceCase, FactoredCombination, DynamicResponse, TimeHistoryTime, TimeHistoryEnvelope, MovingLoadEnvelope }
}
