using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading;
using IXRARIX.Core.Engineering.MemberMesh;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Pipeline;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.FEA;
using IXRARIX.FEA.LoadGeneration;
using IXRARIX.VisualPlate.Data.Analysis;
using IXRARIX.VisualPlate.Data.LoadGeneration;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Meshing;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Stability;
using IXRARIX.VisualPlate.Data.Structure.Model;
using ProjectModel = IXRARIX.VisualPlate.Data.Structure.Model.Model;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// The analysis of the project: the pipeline that checks the model, meshes its plates and
    /// members, puts the area loads on the plates and analyses it, and what each step left.
    /// </summary>
    public partial class Project
    {
        public const string AnalysisCancelled = "Analysis cancelled.";

        private IReadOnlyList<IStabilityItem> mStability = ImmutableList<IStabilityItem>.Empty;
        private IReadOnlyList<ResultCase> mResults = ImmutableList<ResultCase>.Empty;

        /// <summary>
        /// How the plate mesh ended; null before it ran.
        /// </summary>
        public TaskInfo MeshingInfo { get; private set; }

        public TaskInfo MemberMeshInfo { get; private set; }

        /// <summary>
        /// How the area loads were put on the plates, with the step's warnings (a load on no
        /// plate); null before it ran.
        /// </summary>
        public TaskInfo AreaLoadInfo { get; private set; }

        /// <summary>
        /// How the analysis ended, or the error of the step that kept it from running; null before
        /// it ran.
        /// </summary>
        public TaskInfo AnalysisInfo { get; private set; }

        public IEnumerable<IStabilityItem> Stability => mStability;

        /// <summary>
        /// One result case for each factored combination in the analysis.
        /// </summary>
        public IReadOnlyList<ResultCase> Results => mResults;

        public ResultCase FindCase(Result result) => mResults.FirstOrDefault(rc => rc.Contains(result));

        //--------------------------------------------------------------------------
        /// <summary>
        /// Whether the model can be analysed: errors (the model's problems and invalid criteria)
        /// keep it from it, warnings do not.
        /// </summary>
        public static bool IsModelFreeFromProblems(IReadonlyModel model, IReadonlyLoadManager loads, Criteria criteria, List<string> errors, List<string> warnings)
        {
            errors.AddRange(model.Problems());
            if (criteria.IsValid() is string invalid)
                errors.Add(invalid);
            if (model is ProjectModel m)
                warnings.AddRange(m.Warnings(criteria.OverlapThicknessType));
            return errors.Count == 0;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Runs the pipeline on the project in order, each step on what the steps before it left:
        /// the plate mesh, the member mesh and the stability check (which reads the mesh: the
        /// model's problems include points and beam ends left off it) on the model track of
        /// progress, then, when the model is meshed and stable, the area loads and the finite
        /// element analysis (on progress.AnalysisProgress). Cancel stops the step that runs with
        /// the message AnalysisCancelled. Returns the change of the project: the mesh objects it
        /// removed and added.
        /// </summary>
        public Change RunAnalysis(DoublePipelineProgress progress, CancellationToken cancel)
        {
            var change = new Change(ChangeType.AnalysisDone);
            ClearAnalysis(change);
            Action checkCancel = () =>
            {
                if (cancel.IsCancellationRequested)
                    throw new FEAStopException(AnalysisCancelled, ETTaskError.Cancel);
            };
            try
            {
                var meshing = Logged(progress, () => MeshController.RunMesher(new MeshingInput(Model, Criteria), progress, checkCancel));
                MeshingInfo = meshing.TaskInfo;
                if (meshing.Mesh != null)
                {
                    AddMesh(meshing.Mesh, change);
                    Model.MemberMeshResults = MemberMesher.Run(Model.AllMembers, Model.AllNodes, Criteria.NodalTolerance);
                    MemberMeshInfo = Model.MemberMeshResults.TaskInfo;
                }

                var stability = Logged(progress, () => StabilityCalculator.Run(new StabilityInput(Model, LoadManager, Criteria), progress, checkCancel));
                mStability = stability.Items;

                if (meshing.TaskInfo.HasError || stability.TaskInfo.HasError)
                {
                    AnalysisInfo = new TaskInfo(meshing.TaskInfo.Error ?? stability.TaskInfo.Error);
                    return change;
                }

                var generator = new AreaLoadController();
                generator.SetProgress(progress);
                generator.SetCancel(cancel);
                var areaLoads = LoadManager.AllLoads.OfType<AreaLoad>().ToList();
                var generated = generator.Generate(new LoadGenerationInput(areaLoads, Model.AllMembers, Model.AllPlates, Criteria));
                AreaLoadInfo = generated.TaskInfo;
                if (generated.TaskInfo.HasError)
                {
                    AnalysisInfo = generated.TaskInfo;
                    return change;
                }
                foreach (var load in areaLoads)
                    load.GeneratePlateLoads = generated.PlateLoads.TryGetValue(load.ID, out var plateLoads) ? plateLoads : ImmutableList<AreaPlateLoad>.Empty;

                var analysis = Logged(progress.AnalysisProgress, () => new FEAController(Model, LoadManager, Criteria, progress.AnalysisProgress, checkCancel).RunAnalysis());
                AnalysisInfo = analysis.TaskInfo;
                mResults = analysis.Results;
            }
            catch (Exception) when (cancel.IsCancellationRequested)
            {
                progress.Reset();
                AnalysisInfo = new TaskInfo(AnalysisCancelled);
            }
            return change;
        }

        /// <summary>
        /// The step's result with the lines it wrote to the progress log.
        /// </summary>
        private static T Logged<T>(EventTaskProgress progress, Func<T> step) where T : IPipelineResult
        {
            int first = progress.LogLines.Count;
            T result = step();
            var lines = progress.LogLines.Skip(first).ToList();
            return lines.Count == 0 ? result : (T)result.WithLog(new PipelineLog(lines));
        }

        /// <summary>
        /// The mesh objects take project IDs as a project collection gives them, so that the
        /// analysis and its results know them and a plate goes with a node it is on.
        /// </summary>
        private void AddMesh(MeshData mesh, Change change)
        {
            var nodes = new DataCollection<MeshedNode>();
            foreach (MeshedNode node in mesh.DataNodes)
            {
                nodes.Add(node);
                change.Add(node);
            }
            var plates = new DataCollection<MeshedPlate>();
            foreach (MeshedPlate plate in mesh.DataPlates)
            {
                plates.Add(plate);
                change.Add(plate);
            }
            Model.SetMesh(mesh);
        }

        /// <summary>
        /// Drops what an earlier run left: its mesh, member mesh and results. An edit of what the
        /// analysis used drops them too (Change.DeleteAnalysisResults).
        /// </summary>
        public void ClearAnalysis(Change change)
        {
            Model.DeleteMesh(change);
            Model.DeleteMemberMesh();
            mStability = ImmutableList<IStabilityItem>.Empty;
            mResults = ImmutableList<ResultCase>.Empty;
            MeshingInfo = MemberMeshInfo = AreaLoadInfo = AnalysisInfo = null;
        }

        /// <summary>
        /// Reads the project back from the bytes of Write taken before an edit that was refused, in
        /// place of what it holds: what the analysis left stays, on the objects read, and the report,
        /// which no edit of the model touches, stays as it is.
        /// </summary>
        public void TakeBack(byte[] before)
        {
            MeshData mesh = Model.Mesh;
            MemberMeshResult memberMesh = Model.MemberMeshResults;
            IReadOnlyList<IStabilityItem> stability = mStability;
            IReadOnlyList<ResultCase> results = mResults;
            TaskInfo meshing = MeshingInfo, memberMeshing = MemberMeshInfo, areaLoads = AreaLoadInfo, analysis = AnalysisInfo;
            TextReport report = mReport;
            ReadReference references;
            using (BinaryReader reader = new BinaryReader(new MemoryStream(before)))
            {
                references = Restore(reader);
            }
            if (mesh != null)
                Model.SetMesh(mesh.DeepClone(references));
            Model.MemberMeshResults = memberMesh;
            mStability = stability;
            mResults = results.Select(r => r.DeepClone(references)).ToImmutableList();
            MeshingInfo = meshing;
            MemberMeshInfo = memberMeshing;
            AreaLoadInfo = areaLoads;
            AnalysisInfo = analysis;
            mReport = report;
        }

        //--------------------------------------------------------------------------
        // The project file keeps no analysis, which runs again on the project as read; reading
        // the part drops what an earlier run left on this project.

        private const int cAnalysisVersion = 20240601;

        partial void WriteAnalysis(BinaryWriter writer)
        {
            writer.Write(cAnalysisVersion);
        }

        partial void ReadAnalysis(BinaryReader reader, ReadReference references)
        {
            reader.CheckVersion("Analysis", cAnalysisVersion);
            ClearAnalysis(new Change(ChangeType.AnalysisDone));
        }
    }
}
