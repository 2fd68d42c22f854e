/*
 * Records, for each kind of structure object, which original object produced which new copy. The
 * lists are readonly fields that start empty and are filled by whatever code performs the copy.
 */
using System.Collections.Generic;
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
	/// <summary>
	/// One original paired with its copy. Both are public fields with no checks.
	/// </summary>
	public class CopyItem<T> where T : StructureObject
	{
		public T Original;
		public T New;
	}
	public class CopyMap
	{
		public readonly List<CopyItem<Node>> Nodes;
		public readonly List<CopyItem<Member>> Members;
		public readonly List<CopyItem<Vertex>> Vertices;
		public readonly List<CopyItem<Area>> Areas;
		public readonly List<CopyItem<PointSupport>> PointSupports;
		public readonly List<CopyItem<LoadPoint>> LoadPoints;

		public CopyMap()
		{
			Nodes = new List<CopyItem<Node>>();
			Members = new List<CopyItem<Member>>();
			Vertices = new List<CopyItem<Vertex>>();
			Areas = new List<CopyItem<Area>>();
			PointSupports = new List<CopyItem<PointSupport>>();
			LoadPoints = new List<CopyItem<LoadPoint>>();
		}
	}
}
