/*
 * Meshes a model's areas, nodes, load points, point supports and members, then turns the mesh into
 * named MeshedNode and MeshedPlate objects. RunMesher checks the model and builds a Mesher3D whose
 * mesh areas carry the criteria's mesher options. If meshing succeeds, it freezes the mesh and
 * passes it to BuildDataObjects. BuildDataObjects first maps each mesh node to a nearby model node
 * or a new one. It then groups elements by the set of non-hole areas containing their centroid, so
 * each overlap gets one template for thickness, material, owner IDs and name prefix. An
 * IXRARIXException becomes a failed MeshingResult carrying its message, and progress is reset on
 * every exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Pipeline;
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.Data.PointBased;
using static IXRARIX.VisualPlate.Data.Structure.ModelBoundary;
using IXRARIX.VisualPlate.Data.Structure.Model;
using IXRARIX.Data.TwoD;
using IXRARIX.Data.Materials;

// ReSharper disable RedundantLambdaParameterType
// ReSharper disable RedundantStringFormatCall
// ReSharper disable UnusedMember.Local

namespace IXRARIX.VisualPlate.Data.Meshing
{
	public static class MeshController
	{
		public static MeshingResult RunMesher(MeshingInput input, EventTaskProgress progress, Action checkCancel)
		{
			try {
				progress.StartNew("Meshing");
				var model = input.Model;

				// A model with no areas returns "No Boundary" before the boundary itself is
				// examined.
				if (model.Areas.Count() == 0)
					return new MeshingResult("No Boundary");
				
				if (model.Boundary == null || !model.Boundary.HasABoundary)
					return new MeshingResult(new PipelineError(
												"Invalid Boundary", 
												model.Problems()));

				// Load points and point supports are passed together as one IRefine sequence, and
				// the array result goes to the mesher.
				var lps = Refine.Work(model.LoadPoints
					.Concat<IRefine>(model.PointSupports))
					.ToArray();

				var allLines = model.AllMembers;
				
				// The size argument is the largest model extent; for a 10 × 4 × 0.5 model it is
				// 10.
				var mesher = new Mesher3D(
					model.Boundary.MeshAreas.Select(b => WithMeshOptions(b, input.Criteria.MesherOptions)).ToList(),
					model.Nodes,
					lps,
					allLines,
					input.Criteria.NodalTolerance,
					input.Criteria.VerticalDirection,
					new[] {model.Size.X, model.Size.Y, model.Size.Z}.Max(),
					false,
					true)
				{
					ProgressReporter = progress
				};

				// Freezing and conversion happen only when MeshIt reports success.
				if (!mesher.MeshIt(checkCancel, out var mesh))
					return new MeshingResult("Meshing Failed");

				mesh.Freeze();
					
				BuildDataObjects(
					model, 
					input.Criteria.OverlapThicknessType, 
					progress, checkCancel, 
					mesh, 
					input.Criteria.NodalTolerance,
					out var datNodes, 
					out var dataPlates);

				// A mesh that yields no plates, for example when every element was skipped, still
				// counts as a failure.
				if (dataPlates.Any())
					return new MeshingResult(new MeshData(mesh, datNodes, dataPlates));

				return new MeshingResult("Meshing Failed");
			}
			catch (IXRARIXException e) {
				return new MeshingResult(e.Message);
			}
			finally {
				progress.Reset();
			}
		}

		/// <summary>
		/// When the options differ, SetOptions is applied to a new MeshArea built from the area
		/// rather than to the model's own area.
		/// </summary>
		private static MeshArea WithMeshOptions(MeshArea area, MesherOptions options)
		{
			if (area.Options != options)
				return new MeshArea(area).Tee(a => a.SetOptions(options));
			return area;
		}
	
		private static void BuildDataObjects(
			IReadonlyModel model, 
			OverlapThickness overlapThickness,
			EventTaskProgress progress,
			Action checkCancel,
			Mesh mesh,
			double tol,
			out List<MeshedNode> datNodes,
			out List<MeshedPlate> dataPlates)
		{
			// These locals are shared by the two closures below; newTask restarts the count and
			// clamps total to at least 1, so zero items cannot cause a division by zero.
			var count = 0;
			var total = 1;
			string task = null;
			Action<string, int> newTask = (x, y) => {
				count = 0;
				task = x;
				total = Math.Max(y, 1);
			};

			// Cancellation is checked before each item; the third of four items gives a fraction
			// of 0.75, capped at 1.
			Action progUpdate = () => {
				checkCancel();
				progress.ProgressFraction = Math.Min(++count / (double)total, 1);
				progress.ProgressMessage = String.Format("Building model objects from mesh: adding {0} {1} of {2}", task, count, total);
			};

			var nodeMap = new Dictionary<MeshNode, Node>();
			var newNodes = new List<MeshedNode>();
			var newPlates = new List<MeshedPlate>();
			// New node names continue after the highest existing index; if the highest is 7, the
			// first new node is MeshedNode8.
			var maxNumber = model.MaxNameIndex(typeof(MeshedNode), "MeshedNode");

			// The first model node within tol is reused, otherwise a new node is made;
			// Dictionary.Add throws if the same mesh node key arrives twice.
			Action<MeshNode> meshNodeInserter = n => {
				var node = model.Nodes.FirstOrDefault(existing => existing.IsClose(n, tol));
				if (node == null)
				{
					var name = "MeshedNode" + (++maxNumber);
					var newNode = new MeshedNode(n, name);
					newNodes.Add(newNode);
					node = newNode;
				}
				nodeMap.Add(n, node);
			};

			newTask("Mesh Node", mesh.Nodes.Count());
			foreach (var n in mesh.Nodes) {
				progUpdate();
				meshNodeInserter(n);
			}
			
			// The total counts every element, but progress advances only for built plates, so
			// skipped elements leave the fraction short of 1.
			newTask("Mesh Plate", mesh.Elements.Count());
			foreach (var boundarySet in GroupElementsByBoundary(mesh.Elements, model.Areas)) {
				var template = MakePlateTemplate(boundarySet.Key, model, overlapThickness);
				// Plate numbers run per prefix, starting after the highest index already used for
				// it.
				var plateCount = model.MaxNameIndex(typeof (MeshedPlate), template.NamePrefix);
				
				foreach (var meshEle in boundarySet)
				{
					var boundary = Polygon3D.TryConstructPolygon3D(meshEle.CornerPoints);

					// Elements whose corners do not form a polygon are dropped without a plate or
					// a progress update.
					if (boundary == null)
					{
						continue;
					}

					// Each corner must be a key added in the node pass; clockwise corner lists are
					// reversed so plate nodes follow the opposite order.
					var nodes = meshEle.CornerPoints.Select(n => nodeMap[n])
						.Map(ns => boundary.HasClockwiseOrdering ? ns.Reverse() : ns)
						.ToList();
					
					var plate = MakePlate(
						template, 
						++plateCount, 
						nodes, 
						NeedsBearingPressures(boundarySet.Key));
					
					progUpdate();
					newPlates.Add(plate);
				}
			}

			datNodes = newNodes;
			dataPlates = newPlates;
		}

		private static IEnumerable<IGrouping<HashSet<Area>, MeshElement>> GroupElementsByBoundary(
			IEnumerable<MeshElement> elements, 
			IEnumerable<Area> areas) {
			// The set comparer groups by content, so an element inside A and B forms its own
			// group, apart from elements inside A alone.
			return elements.GroupBy(ele => Boundaries(ele, areas), HashSet<Area>.CreateSetComparer());
		}

		private static HashSet<Area> Boundaries(MeshElement element, IEnumerable<Area> areas) =>
			areas.Where(area => !area.IsHole && Contains(area, element)).ToHashSet();

		/// <summary>
		/// The centroid is averaged in X and Y with Z set to 0, so containment is tested in plan.
		/// </summary>
		private static bool Contains(Area area, MeshElement element) =>
			area.OutsideBoundary.Contains(Centroid(element), true, DoubleUtility.Tolerance, out _);

		private static IPoint3D Centroid(MeshElement element) => 
			new Point3D(element.CornerPoints.Average(p => p.X), element.CornerPoints.Average(p => p.Y), 0);

		/// <summary>
		/// Holds the values shared by every plate made for one group of areas.
		/// </summary>
		private class PlateTemplate
		{
		    public ISet<int> AreaOwners { get; }
		    public Material Material { get; }
		    public double Thickness { get; }
		    public string NamePrefix { get; }
		    public PlateTemplate(ISet<int> areaOwners, Material material, double thickness, string namePrefix)
			{
				AreaOwners = areaOwners;
				Material = material;
				Thickness = thickness;
				NamePrefix = namePrefix;
			}
		}

		private static PlateTemplate MakePlateTemplate(ISet<Area> areas, IReadonlyModel model, OverlapThickness overlapRule) {
			Debugging.AssertObject(areas, "areas sent to MakePlateTemplate");
			Debugging.AssertCondition(areas.Any(), "empty areas sent to MakePlateTemplate");
			Debugging.AssertCondition(areas.All(a => a != null), "null area sent to MakePlateTemplate");
			Debugging.AssertCondition(areas.All(a => !a.IsHole), "hole sent to MakePlateTemplate");
			Debugging.AssertObject(model, "model sent to MakePlateTemplate");

			return new PlateTemplate(AreaOwners(areas), Material(areas, model), Thickness(areas, overlapRule), NamePrefix(areas));
		}

		private static MeshedPlate MakePlate(
			PlateTemplate template, 
			int plateCount,
			IEnumerable<Node> nodes, 
			bool needsBearingPressure) {
			// The prefix "Slab|Wall-P" with count 4 gives the name "Slab|Wall-P4".
			return new MeshedPlate(
				template.NamePrefix + plateCount,
		        nodes,
				template.Thickness, false, template.Material, template.AreaOwners, needsBearingPressure);
		}

		private static ISet<int> AreaOwners(ISet<Area> areas) {
			Debugging.AssertCondition(areas.All(a => a.ID > -1), "area with bad ID in MeshController");
			return areas.Select(a => a.ID).ToHashSet();
		}

		private static Material Material(ISet<Area> areas, IReadonlyModel model) {
			// All areas in a group must agree on self weight; a mismatch throws, and RunMesher
			// turns that into a failed result.
			var selfweights = areas.Select(a => a.Mesh.IncludeSelfWeight);

			if (selfweights.Varies())
				throw new IXRARIXException("Self weight varies at overlap.");

			if (selfweights.First())
				return model.Material;
			
			// With self weight off, the plate gets a custom copy of the model material with Gamma
			// set to 0.
			return model.Material.ToBuilder().Tee(mb =>
			{
				mb.Gamma = 0;
				mb.IsCustom = true;
			}).ToMaterial();
		}

		/// <summary>
		/// For thicknesses 0.2 and 0.3, the three rules give 0.2, 0.3 or 0.5.
		/// </summary>
		private static double Thickness(ISet<Area> areas, OverlapThickness overlapRule) {
			var thicknesses = areas.Select(a => a.Mesh.Thickness);
			Debugging.AssertCondition(thicknesses.All(t => t > 0), "bad thickness in MeshController");
			
			switch (overlapRule) {
				case OverlapThickness.UseSmallest:
					return thicknesses.Min();
				case OverlapThickness.UseLargest:
					return thicknesses.Max();
				case OverlapThickness.UseSum:
					return thicknesses.Sum();
				default:
					throw new IXRARIXException("Add a new OverlapThickness?");
			}
		}
		
		/// <summary>
		/// True when at least one area in the group has a support.
		/// </summary>
		private static bool NeedsBearingPressures(ISet<Area> areas) =>
			areas.Select(a => a.Support != Area.AreaSupport.None)
				.Any(b => b);

		private static string NamePrefix(ISet<Area> areas) =>
			String.Join("|", areas.Select(a => a.Name)) + "-P";
	}
}
