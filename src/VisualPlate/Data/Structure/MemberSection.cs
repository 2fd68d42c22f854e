/*
 * Wraps one cross-section shape (an ISection) as a project structure object that reads and writes
 * itself, and turns it into an FEA member shape. Every path that stores or hands out the shape
 * goes through CloneIfMutable: the constructors, project assignment and the typed clone accessors.
 * ToFEA feeds the section properties to MemberShape and applies the parallel-axis offsets from Iy
 * and Iz. The binary format is the save version, the base data, the shape, the legacy flag and
 * then the save version again. The nested GraphicGeometry holds a copy of a shape's outlines and
 * holes shifted by an offset, with a polygon built ahead of time for each one.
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
using IXRARIX.Data.Shapes.Database;
using IXRARIX.Data.Shapes.Parametric;
using IXRARIX.FEA.Model;

// ReSharper disable StringLiteralTypo

namespace IXRARIX.VisualPlate.Data.Structure
{
	public class MemberSection : StructureObject
	{
		#region Factory Methods

		/// <summary>
		/// Turns display text into a ShapeSource. ShapeSourceDisplay below maps the other way, so
		/// both must gain an entry when a source is added.
		/// </summary>
		public static readonly Dictionary<string, ShapeSource> ShapeSourceMap = new Dictionary<string, ShapeSource>
		{
			{ "Standard Parametric", ShapeSource.StandardParametric },
			{ "Database Shape", ShapeSource.DatabaseShape },
			{ "Custom Blob", ShapeSource.CustomBlob }
		};

		public static readonly Dictionary<ShapeSource, string> ShapeSourceDisplay = new Dictionary<ShapeSource, string>
		{
			{ ShapeSource.StandardParametric, "Standard Parametric" },
			{ ShapeSource.DatabaseShape, "Database Shape" },
			{ ShapeSource.CustomBlob, "Custom Blob" }
		};

		/// <summary>
		/// Gives a section with a starter shape for the chosen source. For a database source it
		/// looks up a named shape and falls back to a default I-shape when the lookup returns null.
		/// The default case asserts and then passes null on, which the constructor asserts against
		/// again.
		/// </summary>
		public static MemberSection CreateDefault(ShapeSource source)
		{
			ISection shape;
			switch (source)
			{
			case ShapeSource.StandardParametric:
				shape = new RectangleShape();
				break;
			case ShapeSource.DatabaseShape:
				shape = ShapeDatabase.DB.FindShape("W16x31", true, true);
				if (shape == null)
					shape = ShapeDatabase.CreateDefaultShape(typeof(DB_I_Shape));
				break;
			case ShapeSource.CustomBlob:
				shape = new ProjectBlob();
				break;
			default:
				Debugging.AssertCondition(false, "add a new shape source?");
				shape = null;
				break;
			}
			return new MemberSection(shape);
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The parameterless form starts with a rectangle shape.
		/// </summary>
		public MemberSection()
			: base("section")
		{
			mShape = new RectangleShape();
			mLegacyShape = false;
		}

		public MemberSection(ISection shape)
			: base("section")
		{
			Debugging.AssertObject(shape, "shape sent to MemberSection");
			mShape = shape.CloneIfMutable();
			mLegacyShape = false;
		}

		public MemberSection(MemberSection toCopy)
			: base(toCopy)
		{
			mShape = toCopy.mShape.CloneIfMutable();
			mLegacyShape = toCopy.mLegacyShape;
		}

		/// <summary>
		/// Takes the base data and the legacy flag from toCopy but the shape from newShape.
		/// </summary>
		public MemberSection(MemberSection toCopy, ISection newShape)
			: base(toCopy)
		{
			mShape = newShape.CloneIfMutable();
			mLegacyShape = toCopy.mLegacyShape;
		}
		#endregion

		#region Public Access

		public override string Name
		{
			get { return SectionName; }
		}

		public string SectionName { get { return mShape.SectionName; } }
		public ShapeSource Source { get { return mShape.Source; } }
		public double Area { get { return mShape.Area; } }
		public double PrincipalAngle { get { return mShape.PrincipalAngle; } }

		#endregion

		#region Project Overrides


		/// <summary>
		/// Returning null reports no validation message, as MeshSettings.IsValid does for valid
		/// data.
		/// </summary>
		public override string IsValid()
		{
			return null;
		}


		/// <summary>
		/// Expects idata to be a MemberSection. The shape is taken through CloneIfMutable, as in
		/// the copy constructor.
		/// </summary>
		public override void PrivateProjectAssignment(IBaseData idata)
		{
			var toCopy = idata as MemberSection;
			base.PrivateProjectAssignment(toCopy);
			mShape = toCopy.mShape.CloneIfMutable();
			mLegacyShape = toCopy.mLegacyShape;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Read must consume the fields in this same order. The trailing version is what
		/// ReadFile.DoubleCheckVersion checks against the leading one.
		/// </summary>
		public override void Write(BinaryWriter stream)
		{
			stream.Write(SaveVersion);
			base.Write(stream);
			ISectionFactory.Write(stream, mShape);
			stream.Write(mLegacyShape);
			stream.Write(SaveVersion);
		}

		public override void Read(BinaryReader stream, IReadReference project)
		{
			var saveVersion = ReadFile.CheckVersion(stream, nameof(MemberSection), SaveVersion);
			base.Read(stream, null);
			mShape = ISectionFactory.Read(stream);
			// A stream whose stored version is below SaveVersion has no flag, so the flag reads as
			// false. A stream saved at 20170628 reads the boolean.
			mLegacyShape = saveVersion >= SaveVersion ? stream.ReadBoolean() : false;
			ReadFile.DoubleCheckVersion(stream, saveVersion);
		}

		public override void Read(System.Xml.Linq.XElement xData, IReadReference project)
		{
			base.Read(xData, project);
			// Sections loaded from XML are marked legacy. Only the binary path can clear the flag.
			mLegacyShape = true;
		}

		#endregion

		#region Shape Access

		public ISection BaseShape { get { return mShape; } }

		public ISection CloneOfBaseShape()
		{
			return mShape.CloneIfMutable();
		}

		/// <summary>
		/// Returns null unless the source is StandardParametric, and also when the clone is not a
		/// BaseParametricShape.
		/// </summary>
		public BaseParametricShape ParametricClone()
		{
			BaseParametricShape shape = null;
			if (mShape.Source == ShapeSource.StandardParametric)
				shape = mShape.CloneIfMutable() as BaseParametricShape;
			return shape;
		}

		public ProjectBlob BlobClone()
		{
			ProjectBlob shape = null;
			if (mShape.Source == ShapeSource.CustomBlob)
				shape = mShape.CloneIfMutable() as ProjectBlob;
			return shape;
		}

		public DB_Base DatabaseClone()
		{
			DB_Base shape = null;
			if (mShape.Source == ShapeSource.DatabaseShape)
				shape = mShape.CloneIfMutable() as DB_Base;
			return shape;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Gives the offset-adjusted I2 value for a given offset.
		/// </summary>
		public double Iy(double e)
		{
			// Parallel-axis sum: with I2 = 100, Area = 10 and e = 2, the result is 100 + 10·2·2 =
			// 140.
			return mShape.I2 + mShape.Area * e * e;
		}

		/// <summary>
		/// Gives the offset-adjusted I1 value for a given offset.
		/// </summary>
		public double Iz(double e)
		{
			return mShape.I1 + mShape.Area * e * e;
		}

		#endregion

		#region FEA Conversion

		/// <summary>
		/// e1 offsets I1 (passed as Iz) and e2 offsets I2 (passed as Iy). Several arguments list
		/// the 2-axis value before the 1-axis value, so any change must follow MemberShape's
		/// parameter order. Only database shapes pass their section name; other shapes pass null.
		/// </summary>
		public MemberShape ToFEA(double e1, double e2)
		{
			return new MemberShape(
				mShape.Area,
				Iz(e1),
				Iy(e2),
				mShape.J.Value,
				mShape.Cw,
				mShape.S2Plus,
				mShape.S2Minus,
				mShape.S1Minus,
				mShape.S1Plus,
				mShape.ShearArea2,
				mShape.ShearArea1,
				(mShape.Source == ShapeSource.DatabaseShape ) ? SectionName : null
				);
		}

		#endregion

		#region Graphic Geometry

		public class GraphicGeometry : IShapeGeometry, IShapeArcs, IShapeOutline, IShapePolygons
		{
			public GraphicGeometry(IShapeGeometry toRoughen, double dx, double dy, bool isTaper)
			{
				mWrappedGeometry = toRoughen;
				// Each arc is copied into a new Arc2D before it is moved, so the arcs of the
				// wrapped geometry keep their positions.
				Func<IArc2D, Arc2D> moveArc = arc =>
				{
					var moved = new Arc2D(arc);
					moved.MoveBy(dx, dy);
					return moved;
				};

				mOutlines = new List<Arc2D>[Outlines];
				for (int i = 0; i < Outlines; i++)
					mOutlines[i] = mWrappedGeometry.Outline(i).Select(moveArc).ToList();

				mPolyOutlines = new Polygon3D[Outlines];
				for (int i = 0; i < Outlines; i++)
					mPolyOutlines[i] = CreatePolygon(Outline(i), isTaper);

				if (Holes > 0)
				{
					mHoles = new List<Arc2D>[Holes];
					for (int i = 0; i < Holes; i++)
						mHoles[i] = mWrappedGeometry.Hole(i).Select(moveArc).ToList();

					mPolyHoles = new Polygon3D[Holes];
					for (int i = 0; i < Holes; i++)
						mPolyHoles[i] = CreatePolygon(Hole(i), isTaper);
				}
				else
				{
					// With no holes both arrays stay null, so callers must check Holes before
					// calling Hole or HolePolygon.
					mHoles = null;
					mPolyHoles = null;
				}
			}

			public int Outlines
			{
				get { return mWrappedGeometry.Outlines; }
			}

			public IEnumerable<IArc2D> Outline(int partNumber)
			{
				return mOutlines[partNumber];
			}

			public IPolygon3D OutlinePolygon(int partNumber)
			{
				return mPolyOutlines[partNumber];
			}

			public int Holes
			{
				get { return mWrappedGeometry.Holes; }
			}

			public IEnumerable<IArc2D> Hole(int partNumber)
			{
				return mHoles[partNumber];
			}

			public IPolygon3D HolePolygon(int partNumber)
			{
				return mPolyHoles[partNumber];
			}

			private Polygon3D CreatePolygon(IEnumerable<IArc2D> outline, bool require4)
			{
				if (outline == null)
					return null;
				// Tapered shapes use a fixed 1e-06. Otherwise the tolerance is a quarter of the
				// average arc length, capped at 0.5. Arc lengths of 1, 2 and 3 average 2, giving
				// 0.5; arcs of length 0.4 give 0.1. On this path the outline needs at least one
				// arc, since Average throws on an empty sequence.
				var tolerance = require4 ? 1e-06 : Math.Min(0.5, outline.Average(arc => arc.ArcLength) / 4.0);
				return new Polygon3D(outline, 4, tolerance, false);
			}

			private IShapeGeometry mWrappedGeometry;
			private List<Arc2D>[] mOutlines;
			private List<Arc2D>[] mHoles;
			private Polygon3D[] mPolyOutlines;
			private Polygon3D[] mPolyHoles;
		}

		#endregion

		#region Members

		/// <summary>
		/// Written at both ends of the record, and also the threshold that decides whether the
		/// legacy flag is read.
		/// </summary>
		private const int SaveVersion = 20170628;

		private ISection mShape;

		/// <summary>
		/// True for sections that came from XML.
		/// </summary>
		private bool mLegacyShape;

		#endregion
	}
}
