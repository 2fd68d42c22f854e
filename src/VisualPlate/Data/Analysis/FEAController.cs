/*
 * Builds a finite element model from a plate-and-member structural model, runs it, and maps the
 * solver's output back onto the model's own objects. RunAnalysis calls CreateProject, performs the
 * analysis, then calls CreateResults, and turns any failure into an AnalysisResult that carries an
 * error. While CreateProject builds the model, it fills three ID maps that tie the model's nodes,
 * plates, members, supports and combinations to the FEA objects made from them. The result-mapping
 * methods read those maps afterwards, so they only work after CreateProject has run on the same
 * controller.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Pipeline;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Load;
using IXRARIX.FEA;
using IXRARIX.FEA.Engine;
using IXRARIX.FEA.Load;
using IXRARIX.FEA.LoadGeneration;
using IXRARIX.FEA.Model;
using IXRARIX.FEA.Results.Engine;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Structure.Model;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Cartesian = IXRARIX.Core.Interfaces.Cartesian;
using IMemberResult = IXRARIX.Core.Engineering.Results.IMemberResult;
using Node = IXRARIX.FEA.Model.Node;
using Plate = IXRARIX.FEA.Model.Plate;
using Member = IXRARIX.VisualPlate.Data.Structure.Member;
using ResultCase = IXRARIX.VisualPlate.Data.Results.ResultCase;
using PlateResult = IXRARIX.VisualPlate.Data.Results.PlateResult;

namespace IXRARIX.VisualPlate.Data.Analysis
{

	public class FEAController
	{
		/// <summary>
		/// The model and load manager are only read. Their objects are converted, and results are
		/// matched back to them by ID.
		/// </summary>
		private readonly IReadonlyModel mModel;
		private readonly IReadonlyLoadManager mLoadManager;
		private readonly Criteria mModelCriteria;
		private readonly TaskProgress mProgress;
		/// <summary>
		/// This is called before each object is added to the FEA model, so a cancellation can end
		/// the build part way through.
		/// </summary>
		private readonly System.Action mCheckForCancel;
		/// <summary>
		/// Maps an FEA ID to a model ID for nodes, plates, point-support springs and load cases in
		/// one dictionary. Because it is filled with Add, a repeated FEA ID across these kinds
		/// throws.
		/// </summary>
		private readonly Dictionary<int, int> mFEAMap;
		/// <summary>
		/// Maps each line stiffener's model ID to the IDs of the FEA members it was split into, in
		/// mesh order.
		/// </summary>
		private readonly Dictionary<int, int[]> mBeamFEAMap;
		/// <summary>
		/// Maps each line support's model ID to the IDs of every spring created or reused along it.
		/// </summary>
		private readonly Dictionary<int, HashSet<int>> mLineFEAMap;

		public FEAController(IReadonlyModel model, IReadonlyLoadManager loadManager, Criteria modelCriteria, TaskProgress progress, System.Action checkForCancel)
		{
			Debugging.AssertObject(model, "model sent to FEAController");
			Debugging.AssertObject(loadManager, "loadManager sent to FEAController");
			Debugging.AssertObject(modelCriteria, "modelCriteria sent to FEAController");
			Debugging.AssertObject(progress, "progress sent to FEAController");
			Debugging.AssertObject(checkForCancel, "checkForCancel sent to FEAController");

			mModel = model;
			mLoadManager = loadManager;
			mModelCriteria = modelCriteria;
			mProgress = progress;
			mCheckForCancel = checkForCancel;
			mFEAMap = new Dictionary<int, int>();
			mBeamFEAMap = new Dictionary<int, int[]>();
			mLineFEAMap = new Dictionary<int, HashSet<int>>();
		}


		/// <summary>
		/// The maps are cleared first so the same controller can run again without duplicate-key
		/// failures. Each exit path resets progress before returning.
		/// </summary>
		public AnalysisResult RunAnalysis()
		{
			mProgress.StartNew("Finite Element Analysis");
			mFEAMap.Clear();
			mBeamFEAMap.Clear();
			mLineFEAMap.Clear();

			try
			{
				var feaProject = CreateProject();

				//Run the Analysis
				feaProject.PerformTheAnalysis();
				var results = CreateResults(feaProject);

				//exit gracefully
				mProgress.Reset();
				return new AnalysisResult(results);
			}
			catch (FEAStopException fse)
			{
				mProgress.Reset();
				// An FEAStopException carries a message meant for the user and its details, so
				// both are passed on unchanged. Any other exception gets a generic message.
				return new AnalysisResult(new PipelineError(fse.Message, fse.ErrorDetails));
			}
			catch (Exception e)
			{
				mProgress.Reset();
				return new AnalysisResult(new PipelineError("Analysis failed unexpectedly.", IXRARIXException.GetExceptionMessages(e)));
			}
		}

		/// <summary>
		/// The build order matters. Nodes come first, then members and line-support springs,
		/// plates, bearing springs, point supports, fixing of disconnected nodes, and last the load
		/// cases, which refer to the plates and members already added.
		/// </summary>
		public StructuralProject CreateProject()
		{
			mProgress.ReportProgress("Creating FEA Model", 0);

			//Create criteria object
			var criteria = CreateCriteria();

			//Create project
			var feaProject = new StructuralProject(criteria, StructureType.SpaceFrame, mProgress, mCheckForCancel, false, OneWayAction.Normal);
			mProgress.Cycle = true;

			// These counters are captured by the progress lambdas below and are shared across
			// every object stage.
			int count = 0, total = 0;
			string task = null;

			Action NextModelObject = () =>
			{
				mCheckForCancel();
				mProgress.ProgressMessage = $"Creating FEA Model - Adding {task} {++count} of {total}";
			};

			Action<string, int> StartModelObject = (taskName, aboutToDo) =>
			{
				count = 0;
				task = taskName;
				// An empty stage would otherwise report a total of zero, so the total is clamped
				// to 1.
				total = Math.Max(aboutToDo, 1); //avoid div by zero
			};

			// Reuses an existing node within NodeTolerance of the point, so that member ends and
			// mesh points land on shared nodes. A new "fea_" node is made only when no node is
			// that close.
			Func<IPoint3D, FEA.Model.Node> FindCreateNodeAt = pt =>
			{
				var pN = IPoint3DExtensions.FirstAt(feaProject.theModel.Nodes, pt, criteria.NodeTolerance);
				if (pN == null)
				{
					pN = new FEA.Model.Node("fea_" + pt.ToString(), pt, false);
					feaProject.theModel.Add(pN);
				}
				return pN;
			};

			// Plates look up their corner nodes in this map, and bearing springs look them up
			// again, so plates never create nodes of their own.
			Dictionary<IXRARIX.VisualPlate.Data.Structure.Node, Node> nodeMap = new Dictionary<IXRARIX.VisualPlate.Data.Structure.Node, Node>();

			StartModelObject("Node", mModel.AllNodes.Count());
			foreach (var node in mModel.AllNodes)
			{
				NextModelObject();
				var feaNode = node.ToFEA();
				feaProject.theModel.Add(feaNode);
				mFEAMap.Add(feaNode.ID, node.ID);
				nodeMap.Add(node, feaNode);
			}

			StartModelObject("Member", mModel.AllMembers.Count());
			foreach (var member in mModel.AllMembers)
			{
				NextModelObject();
				// A member with no mesh results gets an empty list of interior points.
				var meshPoints = Enumerable.Empty<double>(); // Creates empty collection in case of non-mesh member
				if (mModel.MemberMeshResults != null && mModel.MemberMeshResults.Results(member.ID) != null)
				{
					meshPoints = mModel.MemberMeshResults.Results(member.ID);
				}

				if (member.Source == MemberSource.LineStiffener)
				{
					var feaMembers = member.ToFEA(FindCreateNodeAt, meshPoints, mModelCriteria.ConcreteEFactor);

					// Segment product IDs get a suffix only when the stiffener is split. For
					// example, three segments become "_0", "_1" and "_2", while a single segment
					// keeps its name.
					if (feaMembers.Count() > 1)
					{
						int index = 0;
						foreach (var fMember in feaMembers)
						{
							fMember.ProductID += ("_" + index.ToString());
							index++;
						}
					}

					foreach (var fMember in feaMembers)
					{
						feaProject.theModel.Add(fMember);
					}

					mBeamFEAMap.Add(member.ID, feaMembers.Select(m => m.ID).ToArray());
				}
				else if (member.Source == MemberSource.LineSupport)
				{
					double totLen = 0;
					// The ratios 0 and 1 are added at the ends, and Distinct drops them again if
					// the mesh results already hold them. For example, {0.5} becomes {0, 0.5, 1}.
					List<double> meshPoints2 = MoreLinq.cons(0.0, meshPoints).Append(1.0).Distinct().ToList();

					var tracker = new HashSet<int>();
					foreach (var meshPoint in meshPoints2)
					{
						var meshLength = 0.0;
						// meshLength is half of the segment that follows this point. totLen holds
						// half of the segment before it, so a spring stiffness is spread over the
						// tributary length on each side.
						if (meshPoint != meshPoints2.Last())
						{
							var idx = meshPoints2.IndexOf(meshPoint) + 1;
							meshLength = (meshPoints2[idx] - meshPoint) * member.Length / 2;
						}

						var pt = member.PointAtRatio(meshPoint);
						// Only an existing node is used here. If nothing lies at the point, Find
						// gives null and AddWallSpringAt adds nothing there.
						var pN = feaProject.theModel.Find(pt);

						AddWallSpringAt(pN, ImmutableVector.MinusGlobalZ, null, feaProject, DOFType.Translation, tracker);//wants to be under
						AddWallSpringAt(pN, member.LocalZ, null, feaProject, DOFType.Rotation, tracker);//wants to be perpendicular

						var dir = member.LocalX;

						switch (member.LineSupportType)
						{
							case LineSupportType.Fixed:
								AddWallSpringAt(pN, dir, null, feaProject, DOFType.Rotation, tracker); //wants to be fixed
								break;
							case LineSupportType.Spring:
								// Worked case: length 10, points {0, 0.5, 1}. This gives 2.5k at
								// 0, then (2.5+2.5)k=5k at 0.5, then 2.5k at 1.
								var stiffness = (totLen + meshLength) * member.LineSupportSpringStiffness;
								AddWallSpringAt(pN, dir, stiffness, feaProject, DOFType.Rotation, tracker);
								break;
							case LineSupportType.Pinned:
							default:
								break;
						}

						// The value is replaced, not added to, because only the segment just
						// before the next point adds to that point's tributary length.
						totLen = meshLength;
					}

					mLineFEAMap.Add(member.ID, tracker);
				}
			}

			StartModelObject("Plate", mModel.AllPlates.Count());
			var feaLookup = new Dictionary<int, FEA.Model.Plate>();
			foreach (var plate in mModel.AllPlates)
			{
				NextModelObject();
				int nodeCount = plate.IsATriangle ? 3 : 4;
				Node[] fea = new Node[nodeCount];
				for (int i = 0; i < nodeCount; i++)
				{
					fea[i] = nodeMap[plate.ReferencedNode(i)];
				}

				var feaPlate = plate.ToFEA(fea, mModelCriteria.ConcreteEFactor);
				feaProject.theModel.Add(feaPlate);
				mFEAMap.Add(feaPlate.ID, plate.ID);
				feaLookup.Add(plate.ID, feaPlate);
			}

			StartModelObject("Bearing Springs", mModel.AllPlates.Count());
			foreach (var plate in mModel.AllPlates.Where(p => p.HasBearingPressure))
			{
				NextModelObject();
				//Add bearing springs from all areas with bearing pressure above plate
				double[] trib = new double[4];
				// Only areas that define a support count. Bedding takes the largest subgrade
				// value, and a single rigid area makes every corner spring use the large
				// stiffness.
				Area[] boundaries = mModel.BoundariesAt(plate.Centroid.X, plate.Centroid.Y).Where(a => a.Support != default(Area.AreaSupport)).ToArray();

				if (boundaries.Any())
				{
					double bedding = boundaries.Max(x => x.SupportSubgrade);
					bool rigid = boundaries.Any(x => x.Support == Area.AreaSupport.Rigid);

					AnalysisPlate.CalculateTributaryAreas(plate.CornerPoints, out trib, plate.Name);
					// The rigid case uses a tenth of the engine's infinite stiffness instead of an
					// infinite spring, so the spring stays finite.
					var bigStiffness = feaProject.Engine.InfiniteK / 10;
					AddBearingSpringAt(nodeMap[plate.ReferencedNode(0)], rigid ? bigStiffness : trib[0] * bedding, feaProject);
					AddBearingSpringAt(nodeMap[plate.ReferencedNode(1)], rigid ? bigStiffness : trib[1] * bedding, feaProject);
					AddBearingSpringAt(nodeMap[plate.ReferencedNode(2)], rigid ? bigStiffness : trib[2] * bedding, feaProject);
					if (!plate.IsATriangle) {
						AddBearingSpringAt(nodeMap[plate.ReferencedNode(3)], rigid ? bigStiffness : trib[3] * bedding, feaProject);
					}
				}
			}

			// Point supports that resolve to the same FEA node are grouped and merged into one set
			// of springs. Supports with no node within tolerance go to the MISSING group.
			var grouped = GroupSupports(feaProject);

			StartModelObject("Point Support", grouped.Count);

			foreach (var group in grouped)
			{
				NextModelObject();
				if (group.Key == MISSING)
				{
					string support_member_ids = string.Join(", ", group.Value.Select(p => p.Name));
					throw new FEAStopException($"Unable to create FEA point support(s) for: {support_member_ids}." +
						"\nLook for misaligned objects (e.g. supports, walls, or beams) near these locations.", ETTaskError.BAD_MODEL);
				}

				foreach (var spring in SumSupports(group.Value).ToFEA(group.Key))
				{
					feaProject.theModel.Add(spring);
					// Every spring in a group maps to the first support's ID only, so only that
					// support later gets a PointSupportResult.
					mFEAMap.Add(spring.ID, group.Value[0].ID);
				}
			}

			var m = feaProject.theModel;
			// Despite the name, this holds every node that is connected through a plate, a member
			// or a spring. Except therefore leaves only the nodes with none of these.
			var notSpringed = m.Plates.SelectMany(p => p.Nodes)
				.Concat(m.Members.SelectMany(mem => IXRARIX.Core.Utility.MoreLinq.Enumerate(mem.Node1, mem.Node2)))
				.Concat(m.Springs.Select(s => s.Node));

			foreach (var pN in feaProject.theModel.Nodes.Except(notSpringed))
			{//fix disconnected nodes
				pN.AddSupport(SupportDOFs.Fixed);
			}

			StartModelObject("Load Combination", mLoadManager.FactoredCombinations.Count());
			foreach (var combo in mLoadManager.FactoredCombinations)
			{
				// Combinations excluded from analysis get no load case. They are counted in the
				// progress total but never passed to NextModelObject.
				if (combo.IncludeInAnalysis)
				{
					bool hasGravityLoads = combo.ContainsSource(LoadSource.Dead_Loads);
					var loadCase = CreateLoadCase(feaProject, combo, feaLookup, mBeamFEAMap, criteria, combo.Name, hasGravityLoads);
					NextModelObject();
					feaProject.Add(loadCase);
					mFEAMap.Add(loadCase.ID,combo.ID);
				}
			}

			return feaProject;
		}

		private Dictionary<FEA.Model.Node, List<Structure.PointSupport>> GroupSupports(StructuralProject feaProject)
		{
			// Grouping uses NodalTolerance from the model criteria, not the NodeTolerance that
			// FindCreateNodeAt uses.
			return mModel.PointSupports.GroupBy(support =>
			{
				var pN = IPoint3DExtensions.FirstAt(feaProject.theModel.Nodes, support, mModelCriteria.NodalTolerance);
				return pN ?? MISSING;
			}).ToDictionary(group => group.Key, group => group.ToList());
		}

		/// <summary>
		/// The merged support keeps the first support's identity. Each of its three components is
		/// merged on its own.
		/// </summary>
		private static PointSupport SumSupports(List<PointSupport> supports) =>
			new PointSupport(supports[0],
				SumSupports(supports.Select(s => s.DZ)),
				SumSupports(supports.Select(s => s.RX)),
				SumSupports(supports.Select(s => s.RY)));

		/// <summary>
		/// The type folds upward from Free, and the K values of all the supports are summed
		/// whatever their type.
		/// </summary>
		private static PointSupport.Support SumSupports(IEnumerable<PointSupport.Support> supports) =>
			new PointSupport.Support(supports.Aggregate(PointSupportType.Free, (a, b) => Add(a, b.Type)), supports.Sum(s => s.K));

		/// <summary>
		/// Fixed outranks SpecifiedK, which outranks Free. For example, Free with SpecifiedK gives
		/// SpecifiedK, and SpecifiedK with Fixed gives Fixed.
		/// </summary>
		private static PointSupportType Add(PointSupportType a, PointSupportType b)
		{
			//applies to each component - either translation or rotation
			if (a == PointSupportType.Fixed || b == PointSupportType.Fixed)
				return PointSupportType.Fixed;
			if (a == PointSupportType.SpecifiedK || b == PointSupportType.SpecifiedK)
				return PointSupportType.SpecifiedK;
			return PointSupportType.Free;
		}

		/// <summary>
		/// A null stiffness means an infinitely stiff spring. A given stiffness of 0.00001 or less
		/// adds nothing.
		/// </summary>
		private void AddWallSpringAt(Node pN, IVector3D dir, double? stiffness, StructuralProject feaProject, DOFType springType, HashSet<int> tracker)
		{
			if (pN == null || (stiffness.HasValue && stiffness.Value <= 0.00001))
				return;

			// An existing spring of the same type at the node is reused when its axis is within
			// 0.0872665 rad of dir, facing either way, so parallel and opposite directions merge.
			var spring = feaProject.theModel.Springs.FirstOrDefault(s => s.Node == pN && s.Type == springType && s.Direction.Angle(dir) is double angle && (DoubleUtility.IsZeroWithTolerance(angle, 0.0872665) || DoubleUtility.IsZeroWithTolerance(Math.Abs(angle) - Math.PI, 0.0872665)));
			if (spring != null)
			{
				// An infinite spring absorbs any further request unchanged. A finite one either
				// grows by the new stiffness or becomes infinite.
				if (!spring.InfinitelyStiff)
				{
					if (stiffness.HasValue)
					{
						spring.UpdateStiffness(spring.Stiffness + stiffness.Value);
					}
					else
					{
						spring.MakeInfinite();
					}
				}
				// Reused springs are tracked as well, so a spring shared by crossing line supports
				// counts toward each line's result.
				tracker.Add(spring.ID);
			}
			else
			{
				var product = "P";
				if (springType == DOFType.Rotation)
					product = "M";

				var newSpring = stiffness.HasValue ?
					Spring.Build("Line support" + product + "@" + pN.ID.ToString(), pN, dir, springType, OneWayAction.Normal, stiffness.Value) :
					Spring.BuildInfinite("Line support" + product + "@" + pN.ID.ToString(), pN, dir, springType, OneWayAction.Normal);
				feaProject.theModel.Add(newSpring);
				tracker.Add(newSpring.ID);
			}
		}

		/// <summary>
		/// The gravity components add up over the service cases, and the totals are applied once at
		/// the end.
		/// </summary>
		private static StaticLoadCase CreateLoadCase(StructuralProject feaProject, FactoredCombination combo, Dictionary<int, Plate> plateMap, Dictionary<int, int[]> memberFeaMap, AnalysisCriteria criteria, string name, bool needGravityLoads)
		{
			var accelerations = new double[3] { 0, 0, 0 };

			if (name == "")
				name = combo.Name;

			var loadCase = new StaticLoadCase(name, feaProject.theModel);
			foreach (var pair in combo.CasesAndFactors)
			{
				var factor = pair.Value;

				// Service cases with a zero factor add neither loads nor combination info.
				if (DoubleUtility.IsZero(factor))
					continue;

				var serviceCase = pair.Key;
				var cInfo = GetCombinationInfo(factor, serviceCase, criteria.VerticalDirection, needGravityLoads);
				loadCase.AddComboInfo(cInfo);

				foreach (var loadType in serviceCase.NodeLoads)
				{
					var pN = feaProject.theModel.Find(loadType.Element);
					if (pN == null)
					{
						// A node load that sits on no node goes to the nearest node instead.
						pN = feaProject.theModel.NearestNode(loadType.Element); //assume close enough
					}

					foreach (var feaLoad in loadType.ToFEA(loadType.Name, pN, factor))
					{
						feaLoad.CaseInfo = cInfo;
						loadCase.AddNodalLoad(feaLoad);
					}
				}

				foreach (var loadType in serviceCase.AreaLoads)
				{
					CheckForMissingLoad(serviceCase, loadType);

					foreach (var mesh in loadType.GeneratePlateLoads)
					{
						var pL = plateMap[mesh.PlateID];
						var pLoad = mesh.ToFEA("PL-" + serviceCase.Name + "-" + pL.ProductID, pL, factor);
						pLoad.CaseInfo = cInfo;
						loadCase.AddPlateLoad(pLoad);
					}
				}

				foreach (var loadType in serviceCase.MemberLoads)
				{
					// The indexer throws unless the loaded member has an entry in the map, which
					// only line stiffeners get in CreateProject.
					var memberIds = memberFeaMap[loadType.Member.ID];
					var members = new List<FEA.Model.Member>();
					foreach (var memberId in memberIds)
					{
						var member = feaProject.theModel.FindMember(memberId);
						members.Add(member);
					}

					foreach (var feaLoad in loadType.ToFEA(loadType.Name, members, factor))
					{
						feaLoad.CaseInfo = cInfo;
						loadCase.AddMemberLoad(feaLoad);
					}
				}

				if (needGravityLoads)
				{
					// Worked case: factors 1.2 and 1.6 with self-weight factors 1 and 0 on an axis
					// give 1.2*1+1.6*0=1.2 on that axis.
					for (int i = 0; i < 3; i++) //3 is used to have reactions in all three directions
					{
						accelerations[i] += factor * serviceCase.SelfWeightFactor((Cartesian)i, criteria.VerticalDirection);
					}
				}
			}

			loadCase.GravityFactors(accelerations);
			return loadCase;
		}

		/// <summary>
		/// Compares the area load's own resultant with the sum of the DZ resultants of its
		/// generated plate loads.
		/// </summary>
		private static void CheckForMissingLoad(ServiceCase sc, AreaLoad al)
		{
			var modRes = al.CalculateResultant();
			var meshRes = al.GeneratePlateLoads.Sum(x => x.Resultant(GlobalDOF.DZ));

			var missing = modRes - meshRes;
			var fraction = Math.Abs(missing / modRes);

			// The check fails only when the gap is both over 0.50 in absolute terms and over 25%.
			// For example, 10 against 7 leaves 3 (30%) and throws, but 1 against 0.6 leaves 0.4
			// and passes. A zero resultant never throws.
			if (DoubleUtility.NotZero(modRes) && Math.Abs(missing) > 0.50 && fraction > 0.25)
				throw new FEAStopException($"A significant amount of generated load is missing from your {sc.Name} service case. Try a finer mesh or editing the load definition.", ETTaskError.BAD_MODEL);
		}

		private static CombinationCase GetCombinationInfo(double factor, ServiceCase sc, Cartesian verticalDirection, bool wantGravity) =>
			new CombinationCase(sc.Name, factor, LoadUtilities.LoadSourceNameShort(sc.LoadSource), wantGravity ?
				new ImmutableVector(sc.SelfWeightFactor(Cartesian.X, verticalDirection), sc.SelfWeightFactor(Cartesian.Y, verticalDirection), sc.SelfWeightFactor(Cartesian.Z, verticalDirection)) :
				ImmutableVector.Zero);

		/// <summary>
		/// Uses the model's nodal tolerance and vertical direction, with the remaining solver
		/// settings fixed.
		/// </summary>
		private IXRARIX.FEA.AnalysisCriteria CreateCriteria()
		{
			return new IXRARIX.FEA.AnalysisCriteria(StaticAnalysisMethod.FirstOrder, PerformanceOption.Auto, AnalysisPerformance.Default, mModelCriteria.NodalTolerance, 0.1, 0.01, 0.5, 15, mModelCriteria.VerticalDirection, 31);
		}


		private void AddBearingSpringAt(FEA.Model.Node node, double stiffness, StructuralProject feaProject)
		{

			if (node == null)
				return;

			// Matches an existing downward translation spring at the node using SameDirection, so
			// bearing from several plates adds up on one spring.
			var bearingSpring = feaProject.theModel.Springs.FirstOrDefault(s => s.Node == node && s.Type == DOFType.Translation && SameDirection(s.Direction, ImmutableVector.MinusGlobalZ));
			if (bearingSpring != null)
			{
				if (!bearingSpring.InfinitelyStiff)
				{
					var newStiffness = bearingSpring.Stiffness + stiffness;
					if (newStiffness > 0)
					{
						bearingSpring.UpdateStiffness(newStiffness);
					}
					else
					{
						// A negative added stiffness that would drive the total to zero or below
						// leaves the spring at 1e-5 instead.
						bearingSpring.UpdateStiffness(1e-5);
					}
				}
			}
			else if (stiffness > 0)
			{
				feaProject.theModel.Add(Spring.Build("Bearing@" + node.ID.ToString(), node, ImmutableVector.MinusGlobalZ, DOFType.Translation, OneWayAction.Normal, stiffness));
			}
		}

		internal static bool SameDirection(IVector3D a, IVector3D b)
		{
			// The reference check is a fast path for shared vectors such as MinusGlobalZ.
			// Otherwise the directions must match within 0.034906585.
			return ReferenceEquals(a, b) || a.IsSameDirection(b, 0.034906585);
		}

		/// <summary>
		/// A shared sentinel key that marks point supports with no FEA node near them.
		/// </summary>
		static readonly FEA.Model.Node MISSING = new FEA.Model.Node("Missing", Point3D.Origin, false);

		private List<ResultCase> CreateResults(StructuralProject feaProject)
		{
			List<ResultCase> results = new List<ResultCase>();

			// Tags count up from 1 in the order the solver returns its results.
			int tag = 0;
			foreach (var result in feaProject.Results)
			{
				if (result.IsEmpty)
				{
					// An empty result case stops the whole conversion. RunAnalysis reports it
					// through its generic failure path.
					throw new IXRARIXException(String.Format("{0} contained no results.", result.FullName));
				}
				results.Add(BuildStaticCase(result, ++tag));
			}

			return results;

		}

		private ResultCase BuildStaticCase(FEA.Results.Engine.ResultCase result, int tag)
		{
			var staticResult = result as LinearStaticResultCase;
			Debugging.AssertCondition(staticResult != null, "results should be linear and static");
			Debugging.AssertCondition(DoubleUtility.Equals(result.Scale, 1.0), "results should converge at full scale");

			// The result's owner is the load case, and mFEAMap turns its ID back into the
			// combination that made it.
			var fc = mLoadManager.FactoredCombinations.FirstOrDefault(c => c.ID == mFEAMap[result.Owner.ID]);
			return new ResultCase(tag, fc,
				MapWallResults(result.SpringResults, result.FullName),
				MapResults(result.MemberResults, result.FullName),
				MapPointSupportResults(result.SpringResults, result.FullName),
				MapResults(result.PlateResults, result.FullName),
				result.StaticsCheck,
				staticResult.SelfWeight,
				staticResult.SelfWeightLocation);
		}

		private ImmutableArray<PointSupportResult> MapPointSupportResults(IEnumerable<SpringResult> feaResults, string caseName)
		{
			var results = from p in mModel.PointSupports
						  select PointSupportResult(p, caseName, feaResults);

			return results.Where(r => r != null).ToImmutableArray();
		}

		private PointSupportResult PointSupportResult(PointSupport p, string caseName, IEnumerable<SpringResult> feaResults)
		{
			// Only a support that heads its group in mFEAMap has spring IDs there, so the other
			// supports merged into the same node give null and are filtered out.
			if (mFEAMap.Values.Contains(p.ID))
			{
				var resIDS = mFEAMap.Where(map => map.Value == p.ID).Select(m => m.Key).ToHashSet();
				var springResults = feaResults.Where(r => resIDS.Contains(r.Spring.ID)).ToList();

				if (springResults.Count > 0)
				{
					// The components are picked by product-ID substrings. A result is made if any
					// one of them is present, and the absent ones are passed as null.
					var fx = springResults.FirstOrDefault(sr => sr.Spring.ProductID.Contains("FzAxialName"));
					var mx = springResults.FirstOrDefault(sr => sr.Spring.ProductID.Contains("RxMomentXName"));
					var my = springResults.FirstOrDefault(sr => sr.Spring.ProductID.Contains("RyMomentYName"));

					if ((fx ?? mx ?? my) != null)
					{
						return new PointSupportResult(MakeName(p, caseName), p, fx?.Core, mx?.Core, my?.Core);
					}
				}
			}

			return null;
		}

		private ImmutableArray<LineSupportResult> MapWallResults(IEnumerable<SpringResult> feaSpringResults, string caseName)
		{
			return mModel.LineSupports.Select(l => LineSupportResult(l, caseName, feaSpringResults)).ToImmutableArray();

		}

		private LineSupportResult LineSupportResult(Member line, string caseName, IEnumerable<SpringResult> feaSpringResults)
		{
			var springResults = feaSpringResults.Where(r => mLineFEAMap[line.ID].Contains(r.Spring.ID)).ToList();

			// Each spring's force is signed by whether its axis points along the reference
			// direction. This undoes the opposite-facing springs that AddWallSpringAt merged.
			double SumLocalForce(DOFType type)
			{
				var dir = type == DOFType.Translation ? ImmutableVector.MinusGlobalZ : line.LocalX;
				return springResults.Where(r => r.Spring.Type == type).Sum(r =>
				   r.LocalForce * Math.Sign(r.Spring.Direction.Dot(dir)));
			};

			// The translation sum is negated against the downward reference, so the reported
			// vertical force has the opposite sign to the summed spring force.
			return new LineSupportResult(MakeName(line, caseName), line, -SumLocalForce(DOFType.Translation), SumLocalForce(DOFType.Rotation));
		}

		private ImmutableArray<PlateResult> MapResults(IEnumerable<IXRARIX.FEA.Results.Engine.PlateResult> feaResults, string caseName)
		{
			var modelPlates = mModel.AllPlates.ToDictionary(p => p.ID);
			// Each plate's FEA ID maps back through mFEAMap to its model plate. The result name
			// uses the FEA product ID, not the model plate's name.
			return feaResults.Select(r => new PlateResult(MakeName(r.Plate.ProductID, caseName), modelPlates[mFEAMap[r.Plate.ID]], r.Core)).ToImmutableArray();
		}

		private ImmutableArray<LineStiffenerResult> MapResults(IEnumerable<IXRARIX.FEA.Results.Engine.MemberResult> feaResults, string caseName)
		{
			var feaLookup = feaResults.ToDictionary(r => r.Member.ID);
			// Every segment ID of every stiffener must have a result, or the lookup throws.
			var groups = mBeamFEAMap.ToDictionary(m => m.Key, m => m.Value.Select(i => feaLookup[i]).ToList());
			return mModel.LineStiffeners.Select(beam => this.MemberResult(beam, caseName, groups)).Where(r => r != null).ToImmutableArray();
		}

		private LineStiffenerResult MemberResult(Member modelMember, string caseName, Dictionary<int, List<IXRARIX.FEA.Results.Engine.MemberResult>> groups)
		{

			if (groups.TryGetValue(modelMember.ID, out List<IXRARIX.FEA.Results.Engine.MemberResult> feaResults))
			{
				// A stiffener with any removed segment gets no result at all and is dropped by the
				// caller.
				if (feaResults.Any(r => r.IsRemoved) == false)
				{
					if (feaResults.Count > 1)
					{
						return Combine(MakeName(modelMember, caseName), feaResults, modelMember);
					}
					else
					{
						return new LineStiffenerResult(MakeName(modelMember, caseName), modelMember, feaResults[0].Core);
					}
				}
			}

			return null;
		}

		private static LineStiffenerResult Combine(string resultName, IEnumerable<IXRARIX.FEA.Results.Engine.MemberResult> feaResults, Member member)
		{
			//modelMember passed along because meshed members needs to be recombined with their parent
			return new LineStiffenerResult(resultName, member, new CombinedMemberResult(feaResults.Select(r => r.Core), member, member.Name));

		}

		private string MakeName(IXRARIX.Data.BaseData obj, string caseName) => MakeName(obj.Name, caseName);
		private string MakeName(string objName, string caseName) => objName + " Result: " + caseName;
	}
}
