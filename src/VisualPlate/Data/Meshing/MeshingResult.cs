/*
 * Carries the outcome of a meshing pipeline step: either an error with a null mesh, or a mesh with
 * the default task info. Adding a log builds a new result with the same mesh and a logged copy of
 * the task info, leaving the original unchanged.
 */
using IXRARIX.Core.Pipeline;
using IXRARIX.Core.Utility;

namespace IXRARIX.VisualPlate.Data.Meshing
{
    public class MeshingResult : IPipelineResult
    {
        private readonly TaskInfo instance_taskInfo;

        public TaskInfo TaskInfo
        {
            get { return instance_taskInfo; }
        }

        private readonly MeshData instance_mesh;

        public MeshData Mesh
        {
            get { return instance_mesh; }
        }

        public MeshingResult(PipelineError error)
        {
            Debugging.AssertObject(error, "error sent to MeshingResult");
            instance_taskInfo = new TaskInfo(error);
            instance_mesh=null;
        }
        public MeshingResult(MeshData mesh)
        {
            Debugging.AssertObject(mesh, "mesh sent to MeshingResult");
            instance_taskInfo = TaskInfo.Default;
            instance_mesh = mesh;
        }
        /// <summary>
        /// Only WithLog below calls this, to copy the mesh and attach the log.
        /// </summary>
        private MeshingResult(MeshingResult other, PipelineLog log)
        {
            instance_taskInfo = other.TaskInfo.WithLog(log);
            instance_mesh = other.Mesh;
        }
        IPipelineResult IPipelineResult.WithLog(PipelineLog log)
        {
            return new MeshingResult(this, log);
        }
    }
}
