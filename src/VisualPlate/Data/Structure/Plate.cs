using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;
using IXRARIX.Data.Materials;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// A plate element of three or four nodes with its thickness and material; it observes its
    /// nodes.
    /// </summary>
    public class Plate : StructureObject, Core.Engineering.Plate.IPlate
    {
        private List<Node> mNodes = new List<Node>();
        private double mThickness;
        private bool mMembraneOnly;
        private Material mMaterial;
        private bool mNeedsBearing;

        public Plate()
            : base("plate")
        {
        }

        public Plate(string name, IEnumerable<Node> nodes, double thickness, bool membraneOnly, Material material, bool needsBearing)
            : base(name)
        {
            SetNodes(nodes);
            mThickness = thickness;
            mMembraneOnly = membraneOnly;
            mMaterial = material;
            mNeedsBearing = needsBearing;
        }

        public Node ReferencedNode(int index) => mNodes[index];

        public bool IsATriangle => mNodes.Count == 3;

        public IEnumerable<IPoint3D> CornerPoints => mNodes;

        public IPoint3D Centroid => new Polygon3D(mNodes).Centroid;

        /// <summary>
        /// The plan area of the element.
        /// </summary>
        public double Area => new Polygon3D(mNodes).PlanArea();

        public double Thickness => mThickness;

        public bool MembraneOnly => mMembraneOnly;

        public Material Material => mMaterial;

        /// <summary>
        /// The ground bears on the plate (it lies on a supported area).
        /// </summary>
        public bool HasBearingPressure => mNeedsBearing;

        public bool IncludesElementAtNode(Node node) => mNodes.Contains(node);

        /// <summary>
        /// The analysis plate on nodes (the analysis nodes of this plate's nodes, in order); eFactor
        /// scales E of a concrete plate.
        /// </summary>
        internal FEA.Model.Plate ToFEA(IReadOnlyList<FEA.Model.Node> nodes, double eFactor)
        {
            double e = mMaterial.E * (mMaterial.IsConcrete() ? eFactor : 1.0);
            return new FEA.Model.Plate(Name, nodes, mThickness, new FEA.Model.Material(mMaterial.ShortName, e, mMaterial.Nu, mMaterial.Alpha, mMaterial.Gamma), mMembraneOnly);
        }

        private void SetNodes(IEnumerable<Node> nodes)
        {
            foreach (var n in mNodes)
                n.ChangeEvent -= OnReferenceNotification;
            mNodes = nodes.ToList();
            foreach (var n in mNodes)
                n.ChangeEvent += OnReferenceNotification;
        }

        public override string IsValid()
        {
            if (mNodes.Count < 3 || mNodes.Count > 4 || !new Polygon3D(mNodes).IsWellDefined)
                return "Plate " + Name + " must have three or four nodes that enclose an area.";
            return mThickness > 0 ? null : "Plate " + Name + " must have a thickness greater than zero.";
        }

        public override void PrivateProjectDelete()
        {
            base.PrivateProjectDelete();
            SetNodes(Enumerable.Empty<Node>());
        }

        private const int cVersion = 20170622;

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            stream.Write(mNodes.Count);
            foreach (var n in mNodes)
                stream.Write(n.ID);
            stream.Write(mThickness);
            stream.Write(mMembraneOnly);
            stream.Write(mNeedsBearing);
            MaterialFactory.Write(stream, mMaterial);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(Plate), cVersion);
            base.Read(stream, project);
            SetNodes(Enumerable.Range(0, stream.ReadInt32()).Select(i => project.FindObjectByID<Node>(stream.ReadInt32())).ToList());
            mThickness = stream.ReadDouble();
            mMembraneOnly = stream.ReadBoolean();
            mNeedsBearing = stream.ReadBoolean();
            mMaterial = MaterialFactory.Read(stream);
            stream.DoubleCheckVersion(version);
        }
    }
}
