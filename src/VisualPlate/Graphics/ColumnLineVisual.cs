/*
 * Draws the project's column lines and, when the model filter allows, dimension lines along the
 * outside boundary of every area that has a visual, all into one Model3DGroup that both the
 * picture and line views show. The line size, color, font size and preferences are static and
 * shared by all instances. They are built from program settings on first use and rebuilt whenever
 * the preferences-changed event fires. RefreshGeometry, UpdateSelection and HandleHighlight all
 * redraw through UpdateGeometry, and HandleHighlight passes the column line under the cursor so it
 * is drawn in the highlight color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

using IXRARIX.Data.UI;
using IXRARIX.UI.Graphics;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Mesher;

namespace IXRARIX.VisualPlate.Graphics
{
	public class ColumnLineVisual : VPBaseVisual3D
	{
		#region Constructors

		/// <summary>
		/// Two separate line transforms are created here, but UpdateGeometry later points
		/// lineViewVisuals at the picture group, so both views end up showing the same children.
		/// </summary>
		public ColumnLineVisual(ColumnLines c, VisualObjectType type, GraphicObjectLayer myLayer) : base(c, type, myLayer)
		{
			mColumLines = c;
			pictureViewTransform = new VisualTransform(VisualTransform.ETTransformType.LINE_TRANSFORM);
			lineViewTransform = new VisualTransform(VisualTransform.ETTransformType.LINE_TRANSFORM);
		}

		protected override void InitializeClass()
		{
			if (columnLine == null)
				UpdateStaticObjects();
		}

		#endregion // Constructors


		#region Public Properties

		protected override IXRARIX.UI.Graphics.BaseVisual3D.PreferenceData Preferences
		{
			// The preferences object is static and shared, so the brushes are replaced only when
			// columnColor no longer matches; a color change from the settings reaches every
			// instance without a new brush being made on each read.
			get
			{
				if (columnLine == null)
					UpdateStaticObjects();

				if (mColumLines != null)
				{
					Color c = columnColor;
					if (columnPreferences.NormalBrush.Color != c)
					{
						columnPreferences.NormalBrush = new SolidColorBrush(c);
						columnPreferences.LineBrush = columnPreferences.NormalBrush;
					}
				}
				return columnPreferences;
			}
		}

		#endregion //Public Properties


		#region Public Methods

		/// <summary>
		/// Set in UpdateStaticObjects to ColumnLineThickness times 1.33; for example a thickness of
		/// 3 gives 3.99.
		/// </summary>
		public static double columnSize;
		
		public static System.Windows.Media.Color columnColor;
		
		public static double columnLineFontSize;

		
		protected double maxMemberDimension = 0.0;
		protected System.Windows.Media.Media3D.Vector3D extrudeVector = new System.Windows.Media.Media3D.Vector3D();

		protected ColumnLines mColumLines = null;

		public static BaseVisual3D.PreferenceData columnPreferences;

		protected static MeshGeometry3D columnLine = null;

		#region Preferences

		private static void OnPreferencesChange( object sender, EventArgs args )
		{
			UpdateStaticObjects();	// update preferences
		}

		/// <summary>
		/// This runs before UpdateStaticObjects, so columnSize and columnColor still hold their
		/// default values here; the real values arrive on first use or on the next preferences
		/// change.
		/// </summary>
		static ColumnLineVisual()
		{
			columnPreferences = new PreferenceData( columnSize, Brushes.DimGray, new SolidColorBrush(columnColor), 0.8 );	// construct a preference data for members and objects.
			IXRARIX.UI.Graphics.BaseGraphics.PreferencesChangedEvent += new EventHandler( OnPreferencesChange );
		}

		#endregion // Preferences

		#endregion  // Public Methods


		#region Private Methods

		/// <summary>
		/// The mesh is one unit long along Z from the origin, and freezing it makes the shared mesh
		/// and its collections unmodifiable afterwards.
		/// </summary>
		public static void UpdateStaticObjects()
		{
			columnSize = Management.GraphicSizes.ColumnLineThickness * 1.33;
			columnColor = IXRARIX.UI.Utilities.ColorUtility.ToMediaColor(Data.ProgramColors.ColumnLineColorPreference.ColorValue);
			columnLineFontSize = Management.GraphicSizes.ColumnLineFontSize;
			columnPreferences = new PreferenceData(columnSize, Brushes.DimGray, new SolidColorBrush(columnColor), 0.8, new SolidColorBrush(Colors.Black), 0.0);

			columnLine = BaseVisual3D.Line(new System.Windows.Media.Media3D.Point3D(0, 0, 0), new System.Windows.Media.Media3D.Point3D(0, 0, 1), columnSize, 4, false);
			columnLine.Positions.Freeze();
			columnLine.TriangleIndices.Freeze();
			columnLine.Freeze();
		}

		/// <summary>
		/// Scales the configured font size by BaseGraphics.PixelSize; HitTest uses the same value,
		/// so hit areas follow the drawn label size.
		/// </summary>
		private double FontSize { get { return columnLineFontSize * BaseGraphics.PixelSize; } }

		/// <summary>
		/// Clears and refills pictureViewVisuals on every call; a non-null highlightColumnLine is
		/// handed to the drawing code together with the selected and highlighted colors.
		/// </summary>
		private void UpdateGeometry(IXRARIX.Data.UI.ColumnLineXY highlightColumnLine = null)
		{
			pictureViewVisuals.Children.Clear();
			
			if (mColumLines != null)
			{
				if (Filters.ModelFilter.Filter.ShowColumnLines)
				{

					ColumnLineDrawing.DrawColumnLines(mColumLines, pictureViewVisuals, columnSize, columnColor,
					this, FontSize, BaseGraphics.PixelSize, Preferences.SelectedBrush.Color, Preferences.HighlightedBrush.Color, highlightColumnLine);
				}

				if (Filters.ModelFilter.Filter.ShowDimensionLines)
				{

					ColumnLineDrawing.DrawColumnLineDimensions(mColumLines, pictureViewVisuals, columnSize, columnColor,
						this, FontSize, BaseGraphics.PixelSize, ETUnit.LENGTH_LARGE_UNIT);

					List<ILine3D> overlaps = new List<ILine3D>();
					List<DimensionLine> newOutsideBoundaryLines = new List<DimensionLine>();

					foreach (var area in Management.VP.Controller.Project.Areas)
					{
						if (area.HasVisual)
						{
							// LINQ OrderBy is stable, so the second OrderBy sorts by midpoint X
							// and keeps the Y order among sides with equal X; midpoints (1,5),
							// (0,2) and (1,0) come out as (0,2), (1,0), (1,5).
							foreach (var l in area.OutsideBoundary.Sides.ToList().OrderBy(l => l.MidPoint().Y).OrderBy(l => l.MidPoint().X))
							{
								bool found = false;
								foreach (var c in overlaps)
								{
									// A side matches an already dimensioned side only if it has
									// the same length and is parallel. The checks below then treat
									// same ends or reversed ends as the same line, so an edge
									// shared by two areas is dimensioned once, and equal distance
									// sums from each end as the equal side directly across, such
									// as a rectangle's opposite side, whose length is shown already.
									if (DoubleUtility.Equals(c.Length, l.Length) && l.IsParallel(c))
									{
										if (l.StartPoint.IsSameLocation(c.StartPoint) && l.EndPoint.IsSameLocation(c.EndPoint))
										{
											found = true;
											break;
										}
										else if (l.StartPoint.IsSameLocation(c.EndPoint) && l.EndPoint.IsSameLocation(c.StartPoint))
										{
											found = true;
											break;
										}
										var dAB = l.StartPoint.DistanceSquaredTo(c.StartPoint) + l.StartPoint.DistanceSquaredTo(c.EndPoint);
										var dCD = l.EndPoint.DistanceSquaredTo(c.StartPoint) + l.EndPoint.DistanceSquaredTo(c.EndPoint);
										if (DoubleUtility.Equals(dAB, dCD))
										{
											found = true;
											break;
										}
									}
								}
								// Crossing the side vector with the unit Z vector gives a
								// perpendicular in the XY plane as long as the side. The midpoint
								// moved by it is a test point, and the direction is flipped if
								// that point hits the area, so the dimension is placed outside.
								// For a side 10 long the test point lies 10 units off the
								// midpoint.
								if (!found)
								{
									var p1 = l.StartPoint;
									var p2 = l.EndPoint;
									var dir = new IXRARIX.Core.Geometry.Vector3D(p2, p1);
									var normal = new IXRARIX.Core.Geometry.Vector3D(0, 0, 1); // the areas lie in the XY plane
									dir = dir.Cross(normal);
									var outside = new IXRARIX.Core.Geometry.Point3D((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0, 0);
									outside.X += dir.X;
									outside.Y += dir.Y;

									if (area.HitTest(outside) != ETAreaHit.NO_HIT)
									{
										dir.X = -dir.X;
										dir.Y = -dir.Y;
									}

									var newLine = new DimensionLine(p1, p2, dir);
									newOutsideBoundaryLines.Add(newLine);
									// Records the side so later sides, including those of other
									// areas, are matched against it.
									overlaps.Add(l);

								}
							}
						}
					}

					// Copies the current dimension lines once. Each new boundary dimension is
					// compared with every other line in that copy. At the first overlap it is
					// drawn with an offset of 0.75; otherwise the offset stays 0.
					var currents = DimensionLine.CurrentLines.ToList();
					foreach (var l in newOutsideBoundaryLines)
					{
						var overlapOffset = 0.0;
						var thisLine = new Line3D(l.Start, l.End);
						foreach (var c in currents)
						{
							if (c != l)
							{
								var cLine = new Line3D(c.Start, c.End);
								var r = thisLine.SegmentCompare(cLine);
								if (r == SegmentRelation.Overlap)
								{
									overlapOffset = 0.75;
									break;
								}
							}
						}
						ColumnLineDrawing.DrawDimensionLine(l, pictureViewVisuals, columnSize, columnColor, this,
					overlapOffset, ETUnit.LENGTH_LARGE_UNIT);
					}
				}
			}

			// Both views now share the new group, and the material state is reset for its new
			// children; RefreshGeometry applies the material right after this.
			lineViewVisuals = pictureViewVisuals;
			materialState = CurrentMaterialState.UnAssigned;
		}

		

		#endregion // Private Methods


		#region Overriden Methods

		/// <summary>
		/// The order matters: the geometry must exist before SetMaterial and the base refresh act
		/// on it.
		/// </summary>
		protected override void RefreshGeometry()
		{
			UpdateGeometry();

			SetMaterial(false);
			base.RefreshGeometry();
		}

		/// <summary>
		/// Works only in model view. When the model view reports a column line hit, it redraws with
		/// that line highlighted and returns true; otherwise it returns false and the geometry is
		/// left as it is.
		/// </summary>
		public bool HandleHighlight(DiffuseMaterial mat)
		{
			if (BaseGraphics.ActiveViewType == GraphicMode.Model)
			{
				var view = ((MainWindow)(Application.Current.MainWindow)).TabbedWindowFrame.ModelView;
				if (view != null)
				{
					var test = view.ColumnLineHit;
					if (test != null)
					{
						UpdateGeometry(test);
						return true;
					}
				}
			}

			return false;

		}

		/// <summary>
		/// Returns the first grid line whose drawing contains pt at the current font size, or null
		/// when none does.
		/// </summary>
		public ColumnLineXY HitTest(System.Windows.Media.Media3D.Point3D pt)
		{
			foreach (var cl in mColumLines.GridLines)
			{
				if (ColumnLineDrawing.Hits(cl, pt, FontSize))
					return cl;
			}
			return null;
		}

		public override List<IXRARIX.UI.Graphics.GraphicText> Text
		{
			get
			{
				List<IXRARIX.UI.Graphics.GraphicText> featureText = new List<IXRARIX.UI.Graphics.GraphicText>();

				string buf1, buf2;

				GetMemberPropertyBuffers(out buf1, out buf2);

				return featureText;
			}
		}

		private void GetMemberPropertyBuffers(out string buf1, out string buf2)
		{
			buf1 = "";
			buf2 = "";
		}

		/// <summary>
		/// Updates the position transform, then redraws all column lines and dimensions.
		/// </summary>
		public override void UpdateSelection()
		{

			SetTransformation(ETGraphicChangeType.Position);
			UpdateGeometry();
		}

		#endregion // Overriden Methods
	}
}
