using System.Collections.Generic;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// A report of a VisualPlate project: the project's objects and cases that pass the report's
    /// filters, which the tables report.
    /// </summary>
    public interface IProgramTextReport : ITextReport
    {
        IReadOnlyProject Project { get; }

        IReadOnlyList<Area> Areas { get; }
        IReadOnlyList<Vertex> Vertices { get; }
        IReadOnlyList<LoadPoint> LoadPoints { get; }
        IReadOnlyList<PointSupport> PointSupports { get; }
        IReadOnlyList<Member> LineSupports { get; }
        IReadOnlyList<Member> LineStiffeners { get; }
        IReadOnlyList<Plate> Plates { get; }
        IReadOnlyList<ServiceCase> ServiceCases { get; }
        IReadOnlyList<ResultCase> ResultCases { get; }
        IReadOnlyList<FactoredCombination> FactoredCombinations { get; }

        /// <summary>
        /// The plates' material, one for the whole model.
        /// </summary>
        Material Material { get; }

        IEnumerable<MemberLoad> MemberLoads(ServiceCase sc);
        IEnumerable<AreaLoad> AreaLoads(ServiceCase sc);
        IEnumerable<PointLoad> NodeLoads(ServiceCase sc);

        /// <summary>
        /// The number that identifies the result case in the analysis.
        /// </summary>
        int GetResultCaseID(ResultCase rc);
    }
}
