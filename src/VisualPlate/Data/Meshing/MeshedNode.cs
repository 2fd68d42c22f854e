/*
 * Defines the node type used in a generated mesh. It adds no data to Node, but wraps the
 * serialized form between two copies of the 20170622 marker, which CheckVersion and
 * DoubleCheckVersion check on read.
 */
using IXRARIX.Data;
using IXRARIX.Core.Interfaces;
using System.IO;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Meshing
{
    public class MeshedNode : Node
    {
        public MeshedNode()
        {
        }
        public MeshedNode(IPoint3D location, string name ) : base(location, name)
        {
        }
        public MeshedNode(MeshedNode otherMeshedNode) : base(otherMeshedNode)
        { }

        public override void PrivateProjectAssignment(IBaseData idata)
        {
            // The condition check is given a constant false, so it fails on every call.
            Core.Utility.Debugging.CheckCondition(false);
        }

        protected override void CreateVisual()
        {
        }

        protected override void OnReferenceNotification(object sender, DataChangeEventArgs args)
        {
            // Any notification from a referenced object is passed on as a delete, whatever kind of
            // change it reports.
            NotifyDelete(args);
        }

        public override void Write(BinaryWriter stream)
        {
            stream.Write(20170622);
            base.Write(stream);
            stream.Write(20170622);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = ReadFile.CheckVersion(stream, "MeshedNode", 20170622);
            base.Read(stream, project);
            ReadFile.DoubleCheckVersion(stream, version);
        }
    }
}
