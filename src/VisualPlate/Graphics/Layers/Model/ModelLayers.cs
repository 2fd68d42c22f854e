using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.Data.UI;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Meshing;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics.Layers.Model
{
    /// <summary>
    /// The layers of the model view, one a kind of object and one a service case for its loads,
    /// and the visuals of the open project's objects in them. Members, point supports and load
    /// points get theirs as the project takes them (their GraphicsFactory); the others as a change
    /// brings them.
    /// </summary>
    public class ModelLayers : GraphicObjectLayer
    {
        #region Fields

        private readonly AreaLayer mAreaLayer;
        private readonly LineStiffenerLayer mLineStiffenerLayer;
        private readonly LineSupportLayer mLineSupportLayer;
        private readonly PointSupportLayer mPointSupportLayer;
        private readonly LoadPointLayer mLoadPointLayer;
        private readonly ColumnLineLayer mColumnLineLayer;
        private readonly GraphicObjectLayer mMeshedPlateLayer;
        private readonly Dictionary<int, ServiceCaseLayer> mServiceCaseLayers = new Dictionary<int, ServiceCaseLayer>();
        private MeshData mDrawnMesh;

        #endregion

        #region Constructor

        //--------------------------------------------------------------------------
        public ModelLayers() : base("Model", null, ModelFilter.Filter)
        {
            mAreaLayer = new AreaLayer(this);
            mMeshedPlateLayer = new GraphicObjectLayer("Meshed Plates", this, ModelFilter.Filter, "ShowMeshedPlates");
            mLineStiffenerLayer = new LineStiffenerLayer(this);
            mLineSupportLayer = new LineSupportLayer(this);
            mPointSupportLayer = new PointSupportLayer(this);
            mLoadPointLayer = new LoadPointLayer(this);
            mColumnLineLayer = new ColumnLineLayer(this);
            Member.GraphicsFactory = CreateVisual;
        }

        public LineStiffenerLayer LineStiffenerLayer => mLineStiffenerLayer;

        private void CreateVisual(Member m)
        {
            if (m.Source == MemberSource.LineSupport)
                mLineSupportLayer.CreateVisual(m);
            else
                mLineStiffenerLayer.CreateVisual(m);
        }

        #endregion

        #region Visuals

        //--------------------------------------------------------------------------
        /// <summary>
        /// Drops every visual and draws the open project's objects anew.
        /// </summary>
        public void LoadAllVisuals()
        {
            RemoveAllVisuals();
            foreach (ServiceCaseLayer layer in mServiceCaseLayers.Values)
            {
                layer.ClearLayers();
                Children.Remove(layer);
            }
            mServiceCaseLayers.Clear();
            if (!VP.Controller.IsProjectOpen)
                return;
            Project project = VP.Controller.Project;
            foreach (BaseData data in project.Areas.Cast<BaseData>().Concat(project.Vertices).Concat(project.LineStiffeners).Concat(project.LineSupports)
                                             .Concat(project.PointSupports).Concat(project.LoadPoints).Concat(project.ServiceCases))
                Add(data);
            foreach (Load load in project.ServiceCases.SelectMany(sc => sc.Loads))
                Add(load);
            project.ColumnLines.SetVisual(new ColumnLineVisual(project.ColumnLines, BaseVisual3D.VisualObjectType.MODEL_OBJECT, mColumnLineLayer));
            mDrawnMesh = null;
            LoadPlates();
        }

        /// <summary>
        /// Draws the plates of the project's mesh in place of those drawn, when it is another mesh.
        /// </summary>
        public void LoadPlates()
        {
            MeshData mesh = VP.Controller.IsProjectOpen ? VP.Controller.Project.Mesh : null;
            if (mesh == mDrawnMesh)
                return;
            mDrawnMesh = mesh;
            mMeshedPlateLayer.RemoveAllVisuals();
            foreach (MeshedPlate plate in mesh?.DataPlates ?? Enumerable.Empty<MeshedPlate>())
                plate.SetVisual(new PlateVisual(plate, mMeshedPlateLayer));
        }

        /// <summary>
        /// Draws an object the project took: a service case gets its layer, a load a visual in its
        /// case's layer.
        /// </summary>
        public void Add(BaseData data)
        {
            switch (data)
            {
                case Area a: mAreaLayer.CreateVisual(a); break;
                case Vertex v: mAreaLayer.CreateVisual(v); break;
                case Member m: CreateVisual(m); break;
                case PointSupport p: mPointSupportLayer.CreateVisual(p); break;
                case LoadPoint l: mLoadPointLayer.CreateVisual(l); break;
                case ServiceCase sc:
                    if (!mServiceCaseLayers.ContainsKey(sc.ID))
                        mServiceCaseLayers.Add(sc.ID, new ServiceCaseLayer(sc, this));
                    break;
                case Load load:
                    if (mServiceCaseLayers.TryGetValue(load.Parent.ID, out ServiceCaseLayer caseLayer) && caseLayer.GetLoadLayer(load) is GraphicObjectLayer layer)
                    {
                        if (load is MemberLoad memberLoad)
                            load.SetVisual(new MemberLoadVisual(memberLoad, layer));
                        else if (load is AreaLoad areaLoad)
                            load.SetVisual(new AreaLoadVisual(areaLoad, layer));
                        else if (load is PointLoad pointLoad)
                            load.SetVisual(new PointLoadVisual(pointLoad, layer));
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws the shown area loads again, which follow the areas and the slab they lie on.
        /// </summary>
        public void UpdateAreaLoadVisuals()
        {
            foreach (ServiceCaseLayer layer in mServiceCaseLayers.Values)
                layer.UpdateAreaLoadVisuals();
        }

        /// <summary>
        /// Takes an object's visual away; a service case takes its layer with it.
        /// </summary>
        public void Remove(BaseData data)
        {
            (data.Visual as BaseVisual3D)?.RemoveVisual();
            data.SetVisual(null);
            if (data is ServiceCase sc && mServiceCaseLayers.TryGetValue(sc.ID, out ServiceCaseLayer layer))
            {
                layer.ClearLayers();
                Children.Remove(layer);
                mServiceCaseLayers.Remove(sc.ID);
            }
        }

        #endregion
    }
}
