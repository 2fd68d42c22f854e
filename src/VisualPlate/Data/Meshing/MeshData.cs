/*
 * Holds a frozen mesh together with immutable lists of the meshed nodes and plates built on it,
 * and can deep-copy itself. DeepClone writes the nodes and plates to an in-memory stream and reads
 * them back through the given project, so the copy gets new node and plate objects but keeps the
 * same mesh. Write and Read must keep the same order: node count, each node, plate count, each
 * plate.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using IXRARIX.Data;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Meshing
{
    public class MeshData
    {
        private readonly ImmutableList<MeshedNode> mNodes;
        private readonly ImmutableList<MeshedPlate> mPlates;
        private readonly Mesh mBasicMesh;

        public MeshData(Mesh mesh, IEnumerable<MeshedNode> nodes, IEnumerable<MeshedPlate> plates)
        {
            // The mesh is stored as given, not copied, so it is expected to be frozen already.
            Debugging.AssertCondition(mesh.IsFrozen, "mesh should be frozen in MeshData");
            mBasicMesh = mesh;
            // CreateRange copies the caller's sequences, so later changes to those sequences do
            // not reach this object.
            mNodes = ImmutableList.CreateRange(nodes);
            mPlates = ImmutableList.CreateRange(plates);
        }
        public IEnumerable<Node> DataNodes { get { return mNodes; } }
        public IEnumerable<MeshedPlate> DataPlates { get { return mPlates; } }
        public Mesh BasicMesh { get { return mBasicMesh; } }

        public MeshData DeepClone(IReadReference project)
        {
            MeshData res = null;

            using (MemoryStream mem = new MemoryStream() )
            {
                BinaryWriter w1 = new BinaryWriter(mem);
                this.Write(w1);
                // Rewinding to the start lets the reader consume exactly what Write has just
                // produced.
                mem.Seek(0, SeekOrigin.Begin);
                BinaryReader w = new BinaryReader(mem);
                Debugging.AssertCondition(mBasicMesh.IsFrozen, "Mesh should be frozen in MeshData.DeepClone");
                List<MeshedNode> outNodes;
                List<MeshedPlate> outPlates;
                MeshData.Read(w, project, out outNodes, out outPlates);
                // Only nodes and plates pass through the stream; the clone receives the same
                // mBasicMesh value.
                res = new MeshData(mBasicMesh, outNodes, outPlates);
            }

            return res;
        }

        private void Write(BinaryWriter stream)
        {
            // Each count comes before its items so Read knows how many objects to read; an empty
            // list writes just a zero.
            stream.Write(mNodes.Count);
            foreach (MeshedNode node in mNodes)
                node.Write(stream);

            stream.Write(mPlates.Count);
            foreach(MeshedPlate plate in mPlates)
                plate.Write(stream);
        }

        private static void Read(BinaryReader stream, IReadReference project, out List<MeshedNode> nodes, out List<MeshedPlate> plates)
        {
            nodes = new List<MeshedNode>();
            // Mirrors Write: reads a count, then that many objects, first for nodes and then for
            // plates.
            int numNodes = stream.ReadInt32();
            for (int i = 0; i < numNodes; ++i)
            {
                MeshedNode node = new MeshedNode();
                node.Read(stream, project);
                nodes.Add(node);
                // Each node is registered with the project as soon as it is read, so every node is
                // registered before the first plate is read with the same project.
                project.SetObject(node);
            }
            plates = new List<MeshedPlate>();
            int numPlates = stream.ReadInt32();
            for (int i = 0; i < numPlates; ++i)
            {
                MeshedPlate plate = new MeshedPlate();
                plate.Read(stream, project);
                plates.Add(plate);
 
                project.SetObject(plate);
            }
        }
    }
}
