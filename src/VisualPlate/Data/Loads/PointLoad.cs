/*
 * Holds a force along Z and moments about X and Y on one load point; Load.Join subscribes the load
 * to the point's change events through LoadedObject. ToFEA turns each non-zero component into one
 * nodal load scaled by factor. Write stores a version mark, the base component data, the point's
 * ID and the mark again, and Read resolves the ID back to a point through the project.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;
using IXRARIX.FEA.Load;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Structure.Model;

namespace IXRARIX.VisualPlate.Data.Loads
{
    /// <summary>
    /// A force and moments on a load point.
    /// </summary>
    public class PointLoad : ComponentLoad
    {
        private const int cVersion = 20240601;

        private LoadPoint mElement;

        /// <summary>
        /// Leaves the point null until Read fills it from the stored ID.
        /// </summary>
        public PointLoad()
            : base("Point Load", 0.0, 0.0, 0.0)
        {
        }

        /// <summary>
        /// The load takes the point's name, so element must not be null here.
        /// </summary>
        public PointLoad(LoadPoint element, double fz, double mx, double my)
            : base(element.Name, fz, mx, my)
        {
            mElement = element;
        }

        public PointLoad(PointLoad toCopy)
            : base(toCopy)
        {
            mElement = toCopy.mElement;
        }

        /// <summary>
        /// The load point loaded.
        /// </summary>
        public LoadPoint Element => mElement;

        /// <summary>
        /// Gives Join and PrivateProjectDelete the point whose change events the load subscribes to
        /// and leaves.
        /// </summary>
        protected override BaseData LoadedObject => mElement;

        /// <summary>
        /// Null when the model's load points contain this one; a null point gives an empty name in
        /// the message.
        /// </summary>
        public override string MissingObject(IReadonlyModel model) =>
            model.LoadPoints.Contains(mElement) ? null : "Load point " + mElement?.Name + " is not in the project.";

        /// <summary>
        /// The analysis loads on node, times factor: one for each component that is not zero.
        /// </summary>
        public IEnumerable<NodalLoad> ToFEA(string name, FEA.Model.Node node, double factor) =>
            Directions.Where(d => Component(d) != 0.0).Select(d => new NodalLoad(name, node, d, Component(d) * factor)).ToList();

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            // Only the ID is stored, not the point itself.
            stream.Write(mElement.ID);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(PointLoad), cVersion);
            base.Read(stream, project);
            // Reads must follow Write's order: base data, then the ID, then the closing version
            // mark.
            mElement = project.FindObjectByID<LoadPoint>(stream.ReadInt32());
            stream.DoubleCheckVersion(version);
        }
    }
}
