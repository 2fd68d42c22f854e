/*
 * Extends Plate with a list of area IDs that records which areas a meshed plate belongs to. The
 * list is serialized after the plate data, inside a pair of version markers. Reading also accepts
 * older streams that store no count and carry exactly one area ID.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Meshing
{
    public class MeshedPlate : Plate
    {
        /// <summary>
        /// Never null: it starts empty and is replaced whole by the constructor or by Read.
        /// </summary>
        private ImmutableList<int> mAreaIDs;

        public MeshedPlate()
        {
            mAreaIDs = ImmutableList<int>.Empty;
        }

        public MeshedPlate(string name, IEnumerable<Node> nodes, double thickness, bool membraneOnly, Material mat, IEnumerable<int> areaIDs, bool needsBearing)
            : base(name, nodes, thickness, membraneOnly, mat, needsBearing)
        {
            Debugging.AssertObject(areaIDs, "areaIDs sent to MeshedPlate");
            // A plate with no area ID would make BelongsTo return false for every area, so at
            // least one ID is required.
            Debugging.AssertCondition(areaIDs.Any(), "empty areaIDs sent to MeshedPlate");
            mAreaIDs = areaIDs.ToImmutableList();
        }

        public override void PrivateProjectAssignment(IBaseData idata)
        {
            Core.Utility.Debugging.CheckCondition(false);
        }

        protected override void CreateVisual()
        {
        }

        protected override void OnReferenceNotification(object sender, DataChangeEventArgs args)
        {
            NotifyDelete(args);
        }

        public override void Write(BinaryWriter stream)
        {
            stream.Write(20170622);
            base.Write(stream);
            stream.Write(mAreaIDs.Count);
            foreach (var i in mAreaIDs)
                stream.Write(i);
            stream.Write(20170622);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = ReadFile.CheckVersion(stream, "MeshedPlate", 20170622);
            base.Read(stream, project);
            // Below version 20160707 no count is stored and one ID follows, so version 20160101
            // gives areaCount 1, while 20170622 reads the count first.
            int areaCount = version < 20160707 ? 1 : stream.ReadInt32();
            // Reads areaCount integers in stream order; a count of zero gives an empty list.
            mAreaIDs = Enumerable.Range(0, areaCount)
                .Aggregate(ImmutableList<int>.Empty, (set, i) => set.Add(stream.ReadInt32()));
            ReadFile.DoubleCheckVersion(stream, version);
        }

        public bool BelongsTo(Area area)
        {
            // A null area gives false instead of throwing.
            return area != null && mAreaIDs.Contains(area.ID);
        }
    }
}
