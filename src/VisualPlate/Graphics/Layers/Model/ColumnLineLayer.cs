using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Filters;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Media3D;

namespace IXRARIX.VisualPlate.Graphics.Layers.Model
{
	/// <summary> Layer for holding column lines. </summary>
	public class ColumnLineLayer : GraphicObjectLayer
	{
		public ColumnLineLayer(GraphicObjectLayer parent) : base("Column Lines", parent, ModelFilter.Filter, "ShowColumnLinesOrDimensionLines") { }

		#region Service Methods

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		#endregion
	}

	/// <summary> Layer for holding load points. </summary>
	public class LoadPointLayer : GraphicObjectLayer
	{
		public LoadPointLayer(GraphicObjectLayer parent) : base("Load Points", parent, ModelFilter.Filter, "ShowLoadPoints")
		{
			LoadPoint.GraphicsFactory = CreateVisual;
		}

		#region Service Methods

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		internal void CreateVisual(LoadPoint nl)
		{
			nl.SetVisual(new LoadPointVisual(nl, BaseVisual3D.VisualObjectType.MODEL_OBJECT, this));
		}

		#endregion
	}

	/// <summary> Layer for holding point supports. </summary>
	public class PointSupportLayer : GraphicObjectLayer
	{
		public PointSupportLayer(GraphicObjectLayer parent) : base("Point Supports", parent, ModelFilter.Filter, "ShowPointSupports")
		{
			PointSupport.GraphicsFactory = CreateVisual;
		}

		#region Service Methods

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		internal void CreateVisual(PointSupport nl)
		{
			nl.SetVisual(new PointSupportVisual(nl, BaseVisual3D.VisualObjectType.MODEL_OBJECT, this));
		}

		#endregion
	}

	/// <summary> Layer for holding punching shears. </summary>
	public class PunchingLayer : GraphicObjectLayer
	{
		public PunchingLayer(GraphicObjectLayer parent) : base("Punching", parent, ModelFilter.Filter) { }
	}

	/// <summary> Layer for holding supports. </summary>
	public class SupportLayer : GraphicObjectLayer
	{
		public SupportLayer(GraphicObjectLayer parent) : base("Supports", parent, ModelFilter.Filter) { }
	}

	/// <summary> Layer for holding areas and their vertices. </summary>
	public class AreaLayer : GraphicObjectLayer
	{
		public readonly GraphicObjectLayer VertexGroup;
		public readonly GraphicObjectLayer AreasGroup;

		public AreaLayer(GraphicObjectLayer parent) : base("Areas", parent, ModelFilter.Filter, "ShowAreas")
		{
			AreasGroup = new GraphicObjectLayer("Area Boundaries", this, ModelFilter.Filter);
			VertexGroup = new GraphicObjectLayer("Area Vertices", this, ModelFilter.Filter, "ShowAreaVertices");
			ModelFilter.Filter.PropertyChanged += Filter_PropertyChanged;
		}

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only area visuals in the areas group refresh their snap points; vertices in the
			// vertex group are not touched.
			if (e.PropertyName == "AreaSnapPoints")
			{
				foreach (Visual3D child in AreasGroup.Children)
				{
					if (child is AreaVisual)
						((AreaVisual)child).UpdateSnapPoints();
				}
			}
		}

		internal void CreateVisual(Vertex v)
		{
			v.SetVisual(new VertexVisual(v, VertexGroup));
		}

		internal void CreateVisual(Area a)
		{
			a.SetVisual(new AreaVisual(a, AreasGroup));
		}
	}

	/// <summary> Layer for holding loads. </summary>
	public class LoadLayer : GraphicObjectLayer
	{
		private string serviceCase;

		/// <summary> The last argument names the filter flag that shows the layer. </summary>
		public LoadLayer(string name, Data.Loads.LoadCase sc, GraphicObjectLayer parent, string filterFlagName) : base(name, parent, ModelFilter.Filter, filterFlagName)
		{
			serviceCase = sc.Name;
		}
		/// <summary> Returns a readonly reference to service case. </summary>
		public string ServiceCase
		{
			get { return serviceCase; }
		}
	}

	/// <summary> Layer for holding load point loads. </summary>
	public class LoadPointLoadLayer : LoadLayer
	{
		/// <summary>
		/// The last argument names the filter flag that switches this load type on or off.
		/// </summary>
		public LoadPointLoadLayer(Data.Loads.LoadCase sc, GraphicObjectLayer parent) : base("Load Point Load", sc, parent, "ShowLoadPointLoads") { }
	}

	/// <summary> Layer for holding line stiffener loads. </summary>
	public class BeamLoadLayer : LoadLayer
	{
		public BeamLoadLayer(Data.Loads.LoadCase sc, GraphicObjectLayer parent) : base("Line Stiffener Load", sc, parent, "ShowLineStiffenerLoads") { }
	}

	/// <summary> Layer for holding area loads. </summary>
	public class AreaLoadLayer : LoadLayer
	{
		public AreaLoadLayer(Data.Loads.LoadCase sc, GraphicObjectLayer parent) : base("Area Load", sc, parent, "ShowAreaLoads") { }
	}

	/// <summary> Layer for holding line stiffeners. </summary>
	public class LineStiffenerLayer : GraphicObjectLayer
	{
		public readonly GraphicObjectLayer MeshedMembersGroup;

		public LineStiffenerLayer(GraphicObjectLayer parent) : base("Line Stiffeners", parent, ModelFilter.Filter, "ShowLineStiffeners")
		{
			MeshedMembersGroup = new GraphicObjectLayer("Meshed Members", this, ModelFilter.Filter);
			ModelFilter.Filter.PropertyChanged += Filter_PropertyChanged;
		}

		internal void CreateVisual(Member m)
		{
			m.SetVisual(new LineStiffenerVisual(m, BaseVisual3D.VisualObjectType.MODEL_OBJECT, this));
		}

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Both checks run on every change, but a property name can match at most one of them.
			if (e.PropertyName == "ShowLineStiffenerLocalAxes")
				foreach (Visual3D child in Children)
				{
					if (child is LineStiffenerVisual)
						((LineStiffenerVisual)child).UpdateLocalAxes();
				}
			if (e.PropertyName == "LineStiffenerSnapPoints")
				foreach (Visual3D child in Children)
				{
					if (child is LineStiffenerVisual)
						((LineStiffenerVisual)child).UpdateSnapPoints();
				}
		}

		public void DrawMeshedMembers()
		{
		}

        /// <summary>
        /// Only line stiffener visuals are updated to face the given camera; other children are
        /// left alone.
        /// </summary>
        public void UpdateLocalAxisText(Ab3d.Cameras.TargetPositionCamera camera)
		{
			// Local axis labels are skipped entirely when the model filter hides line stiffener
			// local axes.
			if (!ModelFilter.Filter.ShowLineStiffenerLocalAxes) return;
			foreach (Visual3D child in this.Children)
			{
				if (child is LineStiffenerVisual)
					((LineStiffenerVisual)child).UpdateLocalAxisText(camera);
			}
		}
	}

	/// <summary> Layer for holding line supports. </summary>
	public class LineSupportLayer : GraphicObjectLayer
	{
		public LineSupportLayer(GraphicObjectLayer parent) : base("Line Supports", parent, ModelFilter.Filter, "ShowLineSupports")
		{
			ModelFilter.Filter.PropertyChanged += Filter_PropertyChanged;
		}

		internal void CreateVisual(Member m)
		{
			m.SetVisual(new LineSupportVisual(m, BaseVisual3D.VisualObjectType.MODEL_OBJECT, this));
		}

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only line support visuals refresh their snap points; other children are ignored.
			if (e.PropertyName == "LineSupportSnapPoints")
				foreach (Visual3D child in Children)
				{
					if (child is LineSupportVisual)
						((LineSupportVisual)child).UpdateSnapPoints();
				}
		}
	}

	public class ServiceCaseLayer : GraphicObjectLayer
	{
		public readonly int LoadCaseID;

		private readonly LoadPointLoadLayer mLoadPointLoadLayer;
		private readonly BeamLoadLayer mBeamLoadLayer;
		private readonly AreaLoadLayer mAreaLoadLayer;

		private readonly ModelLayers mModelLayersParent;

		public ServiceCaseLayer(Data.Loads.LoadCase sc, ModelLayers parent) : base(sc.Name, parent, ModelFilter.Filter)
		{
			LoadCaseID = sc.ID;
			mModelLayersParent = parent;
			mLoadPointLoadLayer = new LoadPointLoadLayer(sc, this);
			mBeamLoadLayer = new BeamLoadLayer(sc, this);
			mAreaLoadLayer = new AreaLoadLayer(sc, this);
		}

		///<summary> Removes all the loads from the layer. </summary>
		public void ClearLayers()
		{
			// Each sub-layer is emptied and then has its handlers removed, so the three load
			// layers are left without children or subscriptions.
			mLoadPointLoadLayer.Children.Clear();
			mLoadPointLoadLayer.UnsubscribeAllHandlers();
			mBeamLoadLayer.Children.Clear();
			mBeamLoadLayer.UnsubscribeAllHandlers();
			mAreaLoadLayer.Children.Clear();
			mAreaLoadLayer.UnsubscribeAllHandlers();
		}

		/// <summary> Gets the load layer for the specified load. </summary>
		public IXRARIX.UI.Graphics.GraphicObjectLayer GetLoadLayer(Data.Loads.Load p)
		{
			if (p is Data.Loads.PointLoad)
				return mLoadPointLoadLayer;
			else if (p is Data.Loads.MemberLoad)
			{
				// Member loads get a layer only when their member is a line stiffener; loads on
				// members from any other source return null, as do load types not matched here.
				if ((p as Data.Loads.MemberLoad).Member.Source == MemberSource.LineStiffener)
					return mBeamLoadLayer;
				else
					return null;
			}
			else if (p is Data.Loads.AreaLoad)
				return mAreaLoadLayer;
			else
				return null;
		}

		/// <summary> Whether to show the loads layer and loads depending on filter and active view type. </summary>
		public override bool Visible
		{
			get
			{
				// In the model view the layer shows only when it matches the filter's visible
				// service case and loads are switched on; a null visible case hides it.
				if (IXRARIX.UI.Graphics.BaseGraphics.ActiveViewType == IXRARIX.UI.Graphics.GraphicMode.Model)
				{
					return ModelFilter.Filter.VisibleServiceCase != null && LoadCaseID == ModelFilter.Filter.VisibleServiceCase.ID &&
						ModelFilter.Filter.ShowLoads;
				}
				else if (IXRARIX.UI.Graphics.BaseGraphics.ActiveViewType == IXRARIX.UI.Graphics.GraphicMode.Results && ResultFilter.Filter.VisibleResultCase != null &&
					ResultFilter.Filter.ShowLoads)
				{
					Data.Loads.LoadCase loadCase = Management.VP.Controller.Project.ServiceCases.FirstOrDefault(sc => sc.ID == LoadCaseID);
					if (loadCase != null)
					return ResultFilter.Filter.VisibleResultCase.DependsOn(loadCase);
				}
				// Any other view type, a null result case or loads switched off in the result
				// filter hides the layer.
				return false;
			}
		}

		public void UpdateChildVisibility()
		{
			// All three sub-layers take their visibility from the model filter, even while the
			// results view is active.
			mLoadPointLoadLayer.UpdateFilterVisiblity(ModelFilter.Filter);
			mBeamLoadLayer.UpdateFilterVisiblity(ModelFilter.Filter);
			mAreaLoadLayer.UpdateFilterVisiblity(ModelFilter.Filter);
		}

		/// <summary> Method updates all the Area Load Visuals within. </summary>
		public void UpdateAreaLoadVisuals()
		{
			// Only area load visuals the layer currently reports as visible are updated; hidden
			// ones keep their old state until refreshed again.
			foreach (VPBaseVisual3D vis in this.mAreaLoadLayer.VisibleVisualObjects()) { vis.Update(); }
		}
	}
}
