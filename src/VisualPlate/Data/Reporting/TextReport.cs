using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// A report of a project: the tables report the project's objects that pass the filter of
    /// their kind (all, selected, or named with one of the prefixes), the service cases and the
    /// result cases named in the case lists (all when a list is empty). A report without a
    /// project (a saved style) holds only its settings.
    /// </summary>
    public class TextReport : BaseTextReport, IProgramTextReport
    {
        #region Constructors

        public TextReport(IReadOnlyProject project, ReportStatus status)
            : base(status)
        {
            Project = project;
        }

        /// <summary>
        /// A report of project with the settings and tables of copyFrom.
        /// </summary>
        public TextReport(IReadOnlyProject project, ReportStatus status, ITextReport copyFrom)
            : base(status, copyFrom)
        {
            Project = project;
        }

        #endregion

        #region Properties

        public IReadOnlyProject Project { get; }

        public override IReadOnlyList<IReportTable> AvailableTables => TableFactory.Instance.Tables;

        #endregion

        #region Shown Objects

        //------------------------------------------------------------------------------------------
        private IReadOnlyList<T> Shown<T>(IEnumerable<T> objects, Type filterType) where T : BaseData =>
            objects.Where(o => Show(filterType, o)).ToList();

        public IReadOnlyList<Area> Areas => Shown(Project.Areas, typeof(Area));

        public IReadOnlyList<Vertex> Vertices => Shown(Project.Vertices, typeof(Vertex));

        public IReadOnlyList<LoadPoint> LoadPoints => Shown(Project.LoadPoints, typeof(LoadPoint));

        public IReadOnlyList<PointSupport> PointSupports => Shown(Project.PointSupports, typeof(PointSupport));

        public IReadOnlyList<Member> LineSupports => Shown(Project.LineSupports, typeof(LineSupport));

        public IReadOnlyList<Member> LineStiffeners => Shown(Project.LineStiffeners, typeof(Beam));

        /// <summary>
        /// The plates of the mesh.
        /// </summary>
        public IReadOnlyList<Plate> Plates => Shown(Project.Model.AllPlates, typeof(Plate));

        public IReadOnlyList<ServiceCase> ServiceCases => Project.ServiceCases.Where(sc => Allows(ServiceCaseNameFilter, sc.Name)).ToList();

        /// <summary>
        /// The result cases, named by their combinations.
        /// </summary>
        public IReadOnlyList<ResultCase> ResultCases => Project.Results.Where(rc => Allows(ResultCaseNameFilter, rc.FullName)).ToList();

        public IReadOnlyList<FactoredCombination> FactoredCombinations => Project.LoadManager.FactoredCombinations;

        public Material Material => Project.Model.Material;

        public IEnumerable<MemberLoad> MemberLoads(ServiceCase sc) => Project.LoadManager.MemberLoads(sc);

        public IEnumerable<AreaLoad> AreaLoads(ServiceCase sc) => Project.LoadManager.AreaLoads(sc);

        /// <summary>
        /// The loads on the load points that the report shows.
        /// </summary>
        public IEnumerable<PointLoad> NodeLoads(ServiceCase sc)
        {
            var points = LoadPoints;
            return Project.LoadManager.NodeLoads(sc).Where(l => points.Contains(l.Element));
        }

        public int GetResultCaseID(ResultCase rc) => rc.Tag;

        #endregion
    }
}
