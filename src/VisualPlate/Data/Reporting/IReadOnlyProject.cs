using System.Collections.Generic;
using IXRARIX.Core.Pipeline;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using ProjectModel = IXRARIX.VisualPlate.Data.Structure.Model.Model;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// The project as the report tables read it (Project is one).
    /// </summary>
    public interface IReadOnlyProject
    {
        Criteria Criteria { get; }
        ProjectModel Model { get; }
        IReadOnlyList<Area> Areas { get; }
        IReadOnlyList<Vertex> Vertices { get; }
        IReadOnlyList<LoadPoint> LoadPoints { get; }
        IReadOnlyList<PointSupport> PointSupports { get; }
        IReadOnlyList<Member> LineSupports { get; }
        IReadOnlyList<Member> LineStiffeners { get; }
        LoadManager LoadManager { get; }
        IReadOnlyList<ServiceCase> ServiceCases { get; }
        IEnumerable<Load> Loads { get; }

        /// <summary>
        /// The result cases of the last analysis; none before an analysis.
        /// </summary>
        IReadOnlyList<ResultCase> Results { get; }

        /// <summary>
        /// How the meshing of the members ended; null before it ran.
        /// </summary>
        TaskInfo MemberMeshInfo { get; }

        /// <summary>
        /// Adds the model's errors and warnings to the lists; true when there is no error.
        /// </summary>
        bool IsModelFreeFromProblems(List<string> errors, List<string> warnings);
    }
}
