using System;
using System.Collections.Generic;
using System.ComponentModel;

using Microsoft.Win32;

using Gigasoft.ProEssentials.Enums;

using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.UI.Graphics.Plotting;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics.Views
{
	/// <summary>
	/// This class provides for custom properties of the plot, color of the lines, etc. It allows the plot
	/// to be further customized, via the Properties Panel functionality.
	/// </summary>
	public class UIPlot : UIObject
	{
		/// <summary>
		/// Every property reads from and writes through to this view; the wrapper keeps no state of
		/// its own.
		/// </summary>
		IXRARIX.UI.Graphics.Plotting.PlotBase mView;
		Dictionary<string, Enum> mGridLinesMap;
		Dictionary<string, Enum> mPlotShadowMap;

		public UIPlot(PlotBase view)
		{
			// Maps the labels shown to the user to grid styles for the property editor;
			// EnumConverter returns it for "GridLines".
			mGridLinesMap = new Dictionary<string, Enum>()
			{
				{ "Thin", GridStyle.ThinSolid },
				{ "Thick", GridStyle.ThickSolid },
				{ "Dotted", GridStyle.Dotted },
				{ "Dashed", GridStyle.Dashed },
			};
			// Maps labels to shadow modes; EnumConverter returns it for "Shadows".
			mPlotShadowMap = new Dictionary<string, Enum>()
			{
				{ "None", DataShadows.None },
				{ "Shadow", DataShadows.Shadows },
				{ "3D", DataShadows.ThreeDimensional },
			};
			Debugging.AssertObject(view, "null view in UIPlot");
			mView = view;
		}

		/// <summary>
		/// Should key data points be labeled?
		/// </summary>
		[Category("Graph Details")]
		[Description("Should key data points be labeled?")]
		[DisplayName("Annotations")]
		public bool Annotations
		{
			get { return mView.Annotations; }
			// Assigns only when the value changes, so the view does not redraw when the value
			// stays the same. The same pattern is used by the setters below.
			set { if (mView.Annotations != value) mView.Annotations = value; }
		}

		/// <summary>
		/// Should data points have symbols displayed
		/// </summary>  
		[Category("Graph Details")]
		[Description("Should data points have symbols displayed?")]
		[DisplayName("Data Points")]
		public bool DataPoints
		{
			get { return mView.DataPoints; }
			set { if (mView.DataPoints != value) mView.DataPoints = value; }
		}

		/// <summary>
		/// Type of grid lines used?
		/// </summary>
		[Category("Graph Details")]
		[Description("What type of grid lines should be used?")]
		[DisplayName("Grid Lines")]
		public Gigasoft.ProEssentials.Enums.GridStyle GridLines
		{
			get { return mView.GridLines; }
			set { if (mView.GridLines != value) mView.GridLines = value; }
		}

		/// <summary>
		/// Type of shadows used?
		/// </summary>
		[Category("Graph Details")]
		[Description("What type of shadows should be used?")]
		[DisplayName("Shadows")]
		public Gigasoft.ProEssentials.Enums.DataShadows Shadows
		{
			get { return mView.Shadows; }
			set { if (mView.Shadows != value) mView.Shadows = value; }
		}

		/// <summary>
		/// Basic dialog for changing grid
		/// </summary>
		[Category("Graph Details")]
		[DisplayName("Details Dialog")]
		[Description("Change specific graph format information like colors and fonts as well as the basic type of plot used.")]
		[Core.Utility.Reflection.DialogControl()]
		public string CustomizeDialog
		{
			// Value shown on the dialog button; ShowDialog matches on the property name
			// "CustomizeDialog", not on this text.
			get { return "Customize"; }
		}


		#region implementation
		public override void ShowDialog(string propertyName)
		{ 
			// The match depends on the property name string, so renaming CustomizeDialog breaks
			// the dialog silently.
			if (propertyName == "CustomizeDialog" && mView != null)
				mView.DoCustomizeDialog();
		}

		public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
		{
			if (propertyName == "GridLines")
				return mGridLinesMap;
			else if (propertyName == "Shadows")
				return mPlotShadowMap;
			// Null means the property has no label mapping and is shown as it is.
			return null;
		}
		#endregion
	}
}
