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

		#region Service Methods

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		#endregion
	}

	/// <summary> Layer for holding load points. </summary>
	public class LoadPointLayer : GraphicObjectLayer
	{

		#region Service Methods

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		private void CreateVisual(LoadPoint nl)
		{
			nl.SetVisual(new LoadPointVisual(nl, BaseVisual3D.VisualObjectType.MODEL_OBJECT, this));
		}

		#endregion
	}

	/// <summary> Layer for holding point supports. </summary>
	public class PointSupportLayer : GraphicObjectLayer
	{

		#region Service Methods

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		private void CreateVisual(PointSupport nl)
		{
			nl.SetVisual(new PointSupportVisual(nl, BaseVisual3D.VisualObjectType.MODEL_OBJECT, this));
		}

		#endregion
	}

	/// <summary> Layer for holding punching shears. </summary>
	public class PunchingLayer : GraphicObjectLayer
	{
	}

	/// <summary> Layer for holding supports. </summary>
	public class SupportLayer : GraphicObjectLayer
	{
	}

	/// <summary> Layer for holding areas and their vertices. </summary>
	public class AreaLayer : GraphicObjectLayer
	{
		public readonly GraphicObjectLayer VertexGroup;
		public readonly GraphicObjectLayer AreasGroup;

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

		private void CreateVisual(Vertex v)
		{
			v.SetVisual(new VertexVisual(v, VertexGroup));
		}

		private void CreateVisual(Area a)
		{
			a.SetVisual(new AreaVisual(a, AreasGroup));
		}
	}

	/// <summary> Layer for holding loads. </summary>
	public class LoadLayer : GraphicObjectLayer
	{
		private string serviceCase;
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

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Both checks run on every change, but a property name can match at most one of them.
			if (e.PropertyName == "ShowLineStiffenerLocalAxes")
				foreach (Visual3D child in Children)
				{
					if (child is LineStiffenerVisual)
						((LineStiffenerVisual)child).UpdateLocalAxes();
				}
			if (e.PropertyName == "BeamSnapPoints")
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
				// Member loads get a layer only when their member comes from a beam; loads on
				// members from any other source return null, as do load types not matched here.
				if ((p as Data.Loads.MemberLoad).Member.Source == Data.MemberSource.BEAM)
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
				if (IXRARIX.UI.Graphics.BaseGraphics.ActiveViewType == IXRARIX.UI.Graphics.GraphicMode.ModelView)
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
