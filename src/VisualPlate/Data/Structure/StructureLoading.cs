/*
 * Defines a load point, which is a DataPoint with its own binary version and a static hook that
 * builds its graphics. It also defines a punching shear group, which holds a sequence of structure
 * objects and a boundary point sequence. The group's typed lists, name, perimeter and centroid are
 * worked out again on each access. Each typed list filters the stored objects by type, and the
 * perimeter and centroid come from a polygon built on the boundary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.Shapes;

// ReSharper disable StringLiteralTypo

namespace IXRARIX.VisualPlate.Data.Structure
{
	public class LoadPoint : DataPoint
	{
		#region GraphicsFactory

		/// <summary>
		/// Set from outside. When it is unset, CreateVisual does nothing.
		/// </summary>
		public static Action<LoadPoint> GraphicsFactory;

		#endregion

		#region Constructors

		public LoadPoint()
		{
		}

		public LoadPoint(string name, IPoint3D node)
			: base(name, node)
		{
		}

		public LoadPoint(string name, IPoint3D node, LoadPoint loadPoint)
			: base(name, node, loadPoint)
		{
		}

		public LoadPoint(LoadPoint loadPoint)
			: base(loadPoint)
		{
		}
		#endregion

		#region Project Overrides

		protected override DataPoint Clone()
		{
			return new LoadPoint(this);
		}

		protected override void CreateVisual()
		{
			GraphicsFactory?.Invoke(this);
		}

		public override void PrivateProjectAssignment(IBaseData idata)
		{
			var cloneFrom = idata as LoadPoint;
			base.PrivateProjectAssignment(cloneFrom);
		}

		#endregion

		#region Serialization

		private const int SaveVersion = 20170825;

		public override void Write(BinaryWriter stream)
		{
			stream.Write(SaveVersion);
			base.Write(stream);
			stream.Write(SaveVersion);
		}


		/// <summary>
		/// Older streams store extra values after the base data, which are read and dropped. A file
		/// at 20170801 skips a double and an Int32, a file at 20170824 skips only the double, and a
		/// file at 20170825 skips neither.
		/// </summary>
		public override void Read(BinaryReader stream, IReadReference project)
		{
			var saveVersion = ReadFile.CheckVersion(stream, nameof(LoadPoint), SaveVersion);
			Read(stream, project, saveVersion);
			if (saveVersion < 20170825)
				stream.ReadDouble();
			if (saveVersion < 20170824)
				stream.ReadInt32();
			ReadFile.DoubleCheckVersion(stream, saveVersion);
		}

		#endregion
	}

	public class PunchingShearGroup
	{
		#region Constructors

		/// <summary>
		/// All four constructors keep the given sequences as they are, so a lazy sequence is
		/// enumerated again on each property access.
		/// </summary>
		public PunchingShearGroup(IEnumerable<PointSupport> pointSupports, IEnumerable<IPoint3D> boundary)
		{
			Debugging.AssertObject(pointSupports, "bad supports in punching shear group");
			Debugging.AssertObject(boundary, "bad boundary in punching shear group");
			mObjects = pointSupports;
			mBoundary = boundary;
		}

		public PunchingShearGroup(IEnumerable<LoadPoint> loadPoints, IEnumerable<IPoint3D> boundary)
		{
			Debugging.AssertObject(loadPoints, "bad load points in punching shear group");
			Debugging.AssertObject(boundary, "bad boundary in punching shear group");
			mObjects = loadPoints;
			mBoundary = boundary;
		}

		public PunchingShearGroup(IEnumerable<Member> beams, IEnumerable<IPoint3D> boundary)
		{
			Debugging.AssertObject(beams, "bad beams in punching shear group");
			Debugging.AssertObject(boundary, "bad boundary in punching shear group");
			mObjects = beams;
			mBoundary = boundary;
		}

		public PunchingShearGroup(IEnumerable<StructureObject> objects, IEnumerable<IPoint3D> boundary)
		{
			Debugging.AssertObject(objects, "bad objects in punching shear group");
			Debugging.AssertObject(boundary, "bad boundary in punching shear group");
			mObjects = objects;
			mBoundary = boundary;
		}
		#endregion


		#region Properties
		public string Name
		{
			get
			{
				// One object of any type gives its own name. Otherwise only supports, load points
				// and members are counted, so a group of zero objects, or only of other types, is
				// "Empty group".
				if (mObjects.Count() == 1)
					return mObjects.ElementAt(0).Name;

				var nSups = PointSupports.Count();
				var nLoads = LoadPoints.Count();
				var nWalls = Walls.Count();
				var n = nSups + nLoads + nWalls;

				if (n == 0)
					return "Empty group";

				// The label centroid uses Boundary directly, without the point-count and
				// IsWellDefined checks that Centroid applies.
				var polygon = new Polygon3D(Boundary);
				if (nSups == n)
					return "Pile Group @ " + polygon.Centroid.PrintXY();
				if (nLoads == n)
					return "Load Point Group @ " + polygon.Centroid.PrintXY();
				if (nWalls == n)
					return "Line Support Group @ " + polygon.Centroid.PrintXY();
				return "Mixed Group @ " + polygon.Centroid.PrintXY();
			}
		}

		/// <summary>
		/// Builds a new list filtered by type on each call, keeping the stored order. LoadPoints
		/// and Walls work the same way.
		/// </summary>
		public IEnumerable<PointSupport> PointSupports
		{
			get
			{
				var list = new List<PointSupport>();
				layoutObjects(list);
				return list;
			}
		}

		public IEnumerable<LoadPoint> LoadPoints
		{
			get
			{
				var list = new List<LoadPoint>();
				layoutObjects(list);
				return list;
			}
		}

		public IEnumerable<Member> Walls
		{
			get
			{
				var list = new List<Member>();
				layoutObjects(list);
				return list;
			}
		}

		public IEnumerable<IPoint3D> Boundary
		{
			get { return mBoundary; }
		}

		public IEnumerable<StructureObject> Objects
		{
			get { return mObjects; }
		}


		public double PunchingFullPerimeter
		{
			get
			{
				// Needs at least three boundary points and a well-defined polygon, otherwise 0.0.
				// Centroid below falls back to the origin under the same test.
				if (mBoundary != null && mBoundary.Count() > 2)
				{
					IPolygon3D polygon = new Polygon3D(mBoundary);
					if (polygon.IsWellDefined)
						return polygon.Perimeter;
				}
				return 0.0;
			}
		}

		public IPoint3D Centroid
		{
			get
			{
				if (mBoundary != null && mBoundary.Count() > 2)
				{
					IPolygon3D polygon = new Polygon3D(mBoundary);
					if (polygon.IsWellDefined)
						return polygon.Centroid;
				}
				return new Point3D(0, 0);
			}
		}

		public IEnumerable<IPoint3D> PointObjects
		{
			get
			{
				// Point supports come first, then load points. Members are left out.
				var list = new List<IPoint3D>();
				foreach (var item in PointSupports)
				{
					list.Add(item);
				}
				foreach (var item in LoadPoints)
				{
					list.Add(item);
				}
				return list;
			}
		}

		#endregion

		#region Helpers

		private void layoutObjects<T>(List<T> layout)
			where T : StructureObject
		{
			foreach (var obj in mObjects)
			{
				// The as-cast skips objects that are not a T, so a mixed sequence splits cleanly
				// across the typed lists.
				var asT = obj as T;
				if (asT != null)
					layout.Add(asT);
			}
		}

		#endregion

		#region Data

		private IEnumerable<StructureObject> mObjects;
		private IEnumerable<IPoint3D> mBoundary;

		#endregion
	}
}
