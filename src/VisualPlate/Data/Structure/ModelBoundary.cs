/*
 * Builds and queries the merged outline of a plate model from its project areas. UpdateBoundary
 * must run first: it stores the areas, flags whether any solid areas overlap, binds solid areas
 * and holes through AreaBinder into MeshArea regions, and sets the outside corner list. The
 * geometric queries and totals then read those regions, returning zero, null or NO_HIT while
 * HasABoundary is false. The point thickness queries go back to the stored areas themselves, and
 * GraphicsFactory is a static hook run when the visual is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Materials;

namespace IXRARIX.VisualPlate.Data.Structure
{
	public class ModelBoundary : StructureObject
	{
		/// <summary>
		/// Rule for combining thicknesses where solid areas overlap at a point, used by Thickness.
		/// </summary>
		public enum OverlapThickness
		{
			UseSmallest,
			UseLargest,
			UseSum
		}

		private IEnumerable<MeshArea> mBoundary;

		private IEnumerable<MeshArea> mConstantMaterialAndThicknessBoundary;

		private IEnumerable<IPoint3D> mOutsideBoundary;

		private IEnumerable<Area> mProjectAreas;

		private bool mHaveOverlaps;

		public static Dictionary<OverlapThickness, string> OverlapName = new Dictionary<OverlapThickness, string>
		{
			{ OverlapThickness.UseSmallest, "smallest" },
			{ OverlapThickness.UseLargest, "largest" },
			{ OverlapThickness.UseSum, "sum of" }
		};

		public static Action<ModelBoundary> GraphicsFactory;

		public ModelBoundary()
			: base("Model Boundary")
		{
			mBoundary = new List<MeshArea>();
		}

		public IEnumerable<Tuple<Area, Area>> OverlapPairs(IEnumerable<Area> areas)
		{
			List<Tuple<Area, Area>> list = new List<Tuple<Area, Area>>();
			// Depends on the flag set by the last UpdateBoundary; before any call, or with no
			// overlaps, the result is empty.
			if (mHaveOverlaps)
			{
				using (IEnumerator<Area> enumerator = (from a in areas
					where !a.IsHole
					select a).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Area area = enumerator.Current;
						// Every ordered pair of distinct solid areas is tested, so overlapping
						// areas A and B can yield both (A, B) and (B, A).
						foreach (Area item in areas.Where((Area a) => a != area && !a.IsHole))
						{
							if (item.OutsideBoundary.Overlaps(area.OutsideBoundary))
							{
								Tuple<Area, Area> pair = new Tuple<Area, Area>(area, item);
								list.Add(pair);
							}
						}
					}
				}
			}
			return list;
		}

		public void UpdateBoundary(int meshElementCount, IEnumerable<Area> areas, Material material)
		{
			mProjectAreas = areas;
			mHaveOverlaps = false;
			double totalNetArea = 0.0;
			// Cleared up front so that HasABoundary is false whenever the method returns early or
			// areas is empty; when Bind fails or areas is empty, mBoundary keeps its previous
			// regions.
			mOutsideBoundary = null;
			if (areas.Count() > 0)
			{
				AreaBinder areaBinder = new AreaBinder(true);
				List<Tuple<IPolygon3D, int, string, double, IMeshMaterial>> shapes = new List<Tuple<IPolygon3D, int, string, double, IMeshMaterial>>();
				List<Tuple<IPolygon3D, int, string, double, IMeshMaterial>> unitThicknessShapes = new List<Tuple<IPolygon3D, int, string, double, IMeshMaterial>>();
				List<IPolygon3D> holes = new List<IPolygon3D>();
				foreach (Area area in areas)
				{
					if (!area.IsHole)
					{
						shapes.Add(new Tuple<IPolygon3D, int, string, double, IMeshMaterial>(area.OutsideBoundary, area.ID, area.Name, area.Mesh.Thickness, material));
						// Same shape with thickness fixed at 1.0, for the second bind below.
						unitThicknessShapes.Add(new Tuple<IPolygon3D, int, string, double, IMeshMaterial>(area.OutsideBoundary, area.ID, area.Name, 1.0, material));
						totalNetArea += area.NetArea;
					}
					else
					{
						holes.Add(area.OutsideBoundary);
					}
				}
				// Pairwise test over all solid shapes; overlaps among holes are not checked.
				if (shapes.Any((Tuple<IPolygon3D, int, string, double, IMeshMaterial> s) => shapes.Any((Tuple<IPolygon3D, int, string, double, IMeshMaterial> s1) => s1 != s && s1.Item1.Overlaps(s.Item1))))
				{
					mHaveOverlaps = true;
				}
				if (!areaBinder.Bind(shapes, holes, out var boundaries))
				{
					return;
				}
				foreach (MeshArea item in boundaries)
				{
					// Target element area from the solid net area; for example a net area of 300
					// over 200 elements gives 300 / 200 * 1.5 = 2.25, and a count of zero gives
					// infinity.
					item.MeshElementMaximumArea = totalNetArea / (double)meshElementCount * 1.5;
				}
				// Only the first region's orientation is reversed when it is clockwise.
				if (boundaries[0].Boundary.HasClockwiseOrdering)
				{
					((Polygon3D)boundaries[0].Boundary).ReverseCorners();
				}
				if (boundaries.Count() > 1)
				{
					List<MeshArea> outlineRegions = new List<MeshArea>();
					// With several regions, a second bind in which every thickness is 1.0 takes
					// thickness out of the differences between shapes; the outline is accepted
					// only when that bind yields exactly one region.
					if (areaBinder.Bind(unitThicknessShapes, holes, out outlineRegions) && outlineRegions.Count() == 1)
					{
						if (outlineRegions[0].Boundary.HasClockwiseOrdering)
						{
							((Polygon3D)outlineRegions[0].Boundary).ReverseCorners();
						}
						mOutsideBoundary = outlineRegions[0].Boundary.CornerPoints;
					}
					else
					{
						// Otherwise only the first region is kept and mOutsideBoundary stays null,
						// so HasABoundary reports no boundary.
						mBoundary = new List<MeshArea>(new MeshArea[1] { boundaries[0] });
						return;
					}
					// In this case the per-property regions are the unit-thickness ones, not the
					// regions holding real thicknesses.
					mConstantMaterialAndThicknessBoundary = outlineRegions;
				}
				else
				{
					mOutsideBoundary = boundaries[0].Boundary.CornerPoints;
					mConstantMaterialAndThicknessBoundary = boundaries;
				}
				mBoundary = boundaries;
			}
		}

		public IEnumerable<IPoint3D> OutsideBoundary => mOutsideBoundary;

		public bool HasOverlaps => mHaveOverlaps;

		public bool HasABoundary => mBoundary != null && mBoundary.Count() > 0 && mOutsideBoundary != null && mOutsideBoundary.Count() > 0;

		public IEnumerable<MeshArea> MeshAreas => mBoundary;

		public IEnumerable<MeshArea> ConstantPropertiesMeshAreas => mConstantMaterialAndThicknessBoundary;

		public double Thickness(IPoint3D pt, OverlapThickness overlapType = OverlapThickness.UseSum)
		{
			double thickness = 0.0;
			if (mProjectAreas == null)
			{
				return thickness;
			}
			foreach (Area area in mProjectAreas)
			{
				if (!area.IsHole && area.HitTest(pt) == ETAreaHit.AREA_HIT)
				{
					switch (overlapType)
					{
					case OverlapThickness.UseSum:
						thickness += area.Mesh.Thickness;
						break;
					case OverlapThickness.UseLargest:
						thickness = Math.Max(thickness, area.Mesh.Thickness);
						break;
					case OverlapThickness.UseSmallest:
						// Zero serves as nothing found yet; for example hits of 5 and 3 give 3
						// here, 5 for UseLargest and 8 for UseSum.
						if (thickness == 0.0)
						{
							thickness = area.Mesh.Thickness;
						}
						else
						{
							thickness = Math.Min(thickness, area.Mesh.Thickness);
						}
						break;
					}
				}
			}
			// Zero when no solid area contains the point or UpdateBoundary has not run.
			return thickness;
		}

		public Area AreaAt(IPoint3D pt)
		{
			// Needs UpdateBoundary first, because mProjectAreas is null until then; the first
			// solid area hit wins.
			foreach (Area mProjectArea in mProjectAreas)
			{
				if (!mProjectArea.IsHole && mProjectArea.HitTest(pt) == ETAreaHit.AREA_HIT)
				{
					return mProjectArea;
				}
			}
			return null;
		}

		public double Thickness(ILine3D line, OverlapThickness overlapType)
		{
			// A line's thickness is taken at its midpoint only.
			return Thickness(line.MidPoint(), overlapType);
		}

		public bool IsPointOnModelBoundary(IPoint3D pt, bool includeOnBoundary)
		{
			if (!HasABoundary)
			{
				return false;
			}
			foreach (MeshArea region in this.mBoundary)
			{
				// The first region containing the point decides; a point inside one of that
				// region's holes, not counting the hole edge, is off the model.
				if (region.IsPointInArea(pt, includeOnBoundary, DoubleUtility.Tolerance, out var _))
				{
					if (region.IsPointInHole(pt, false))
					{
						return false;
					}
					return true;
				}
			}
			return false;
		}

		public MeshArea BoundaryAt(IPoint3D pt)
		{
			if (!HasABoundary || mConstantMaterialAndThicknessBoundary == null)
			{
				return null;
			}
			foreach (MeshArea item in mConstantMaterialAndThicknessBoundary)
			{
				if (item.IsPointInArea(pt, true, DoubleUtility.Tolerance, out var _))
				{
					return item;
				}
			}
			return null;
		}

		public ETAreaHit HitTest(IPoint3D pt)
		{
			if (!HasABoundary)
			{
				return ETAreaHit.NO_HIT;
			}
			foreach (MeshArea region in this.mBoundary)
			{
				// Boundary points count here, unlike InsideHitTest, which passes false so that a
				// point on an edge picks no region.
				if (region.IsPointInArea(pt, true, DoubleUtility.Tolerance, out var _))
				{
					return region.HitTest(pt);
				}
			}
			return ETAreaHit.NO_HIT;
		}

		public ETAreaHit InsideHitTest(IPoint3D pt)
		{
			if (!HasABoundary)
			{
				return ETAreaHit.NO_HIT;
			}
			foreach (MeshArea region in this.mBoundary)
			{
				if (region.IsPointInArea(pt, false, DoubleUtility.Tolerance, out var _))
				{
					return region.HitTest(pt);
				}
			}
			return ETAreaHit.NO_HIT;
		}

		public override string IsValid()
		{
			if (!HasABoundary)
			{
				return "No boundary defined";
			}
			return null;
		}

		protected override void CreateVisual()
		{
			base.CreateVisual();
			if (GraphicsFactory != null)
			{
				// Runs after the base visual is built, and only when a handler has been assigned.
				GraphicsFactory(this);
			}
		}

		public double MaximumThickness
		{
			get
			{
				if (!HasABoundary)
				{
					return 0.0;
				}
				// HasABoundary guarantees at least one region, so the seed value is always
				// replaced.
				double maxThickness = double.MinValue;
				foreach (MeshArea region in this.mBoundary)
				{
					maxThickness = Math.Max(maxThickness, region.Thickness);
				}
				return maxThickness;
			}
		}

		public double MinimumThickness
		{
			get
			{
				if (!HasABoundary)
				{
					return 0.0;
				}
				double minThickness = double.MaxValue;
				foreach (MeshArea region in this.mBoundary)
				{
					minThickness = Math.Min(minThickness, region.Thickness);
				}
				return minThickness;
			}
		}

		public double NetArea
		{
			get
			{
				if (!HasABoundary)
				{
					return 0.0;
				}
				double netArea = 0.0;
				foreach (MeshArea region in this.mBoundary)
				{
					netArea += region.NetArea;
				}
				return netArea;
			}
		}

		public double OutsideWidth
		{
			get
			{
				if (!HasABoundary)
				{
					return 0.0;
				}
				// Width and height are the extents of the axis-aligned box around the outside
				// corners.
				double minX = double.MaxValue;
				double maxX = double.MinValue;
				foreach (IPoint3D corner in this.mOutsideBoundary)
				{
					minX = Math.Min(minX, corner.X);
					maxX = Math.Max(maxX, corner.X);
				}
				return maxX - minX;
			}
		}

		public double OutsideHeight
		{
			get
			{
				if (!HasABoundary)
				{
					return 0.0;
				}
				double minY = double.MaxValue;
				double maxY = double.MinValue;
				foreach (IPoint3D corner in this.mOutsideBoundary)
				{
					minY = Math.Min(minY, corner.Y);
					maxY = Math.Max(maxY, corner.Y);
				}
				return maxY - minY;
			}
		}

		public double ModelBoundaryVolume
		{
			get
			{
				double volume = 0.0;
				// Unlike the other totals, there is no HasABoundary check; before any boundary
				// exists mBoundary is the empty list from the constructor, giving 0. For example,
				// regions of 10 by 0.5 and 4 by 1.0 give 9.
				foreach (MeshArea region in this.mBoundary)
				{
					volume += region.NetArea * region.Thickness;
				}
				return volume;
			}
		}
	}
}
