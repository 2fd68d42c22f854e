/*
 * Holds the plate meshing settings: mesh thickness, whether self weight is included, the
 * membrane-only and size-override switches, and the maximum element area. Every setter calls
 * CheckID before storing its value. The copy constructor and project assignment share Copy.
 * IsValid checks the thickness and element area, and binary Read reads back the fields Write
 * stores, in the same order.
 */
using IXRARIX.Data;
using System.IO;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Materials;

// ReSharper disable StringLiteralTypo

namespace IXRARIX.VisualPlate.Data.Structure
{
	public class MeshSettings : BaseData
	{
		/// <summary>
		/// Defaults: thickness 12, maximum element area 10, self weight on, the other switches off.
		/// </summary>
		public MeshSettings()
			: base("settings")
		{
			mMembraneOnly = false;
			mThickness = 12.0;
			mOverrideSize = false;
			mMaxElementArea = 10.0;
			mIncludeSelfWeight = true;
		}

		public MeshSettings(MeshSettings toCopy)
			: base(toCopy)
		{
			Copy(toCopy);
		}

		/// <summary>
		/// Thickness must be strictly positive, but an element area of zero passes.
		/// </summary>
		public override string IsValid()
		{
			if (mThickness <= 0)
				return "Mesh Thickness must be greater than zero.";
			if (mMaxElementArea < 0)
				return "Element Area cannot be negative.";
			return null;
		}

		public override void PrivateProjectAssignment(IBaseData idata)
		{
			var toCopy = idata as MeshSettings;
			base.PrivateProjectAssignment(toCopy);
			Copy(toCopy);
		}

		public double Thickness
		{
			get { return mThickness; }
			set
			{
				CheckID();
				mThickness = value;
			}
		}

		public bool IncludeSelfWeight
		{
			get { return mIncludeSelfWeight; }
			set
			{
				CheckID();
				mIncludeSelfWeight = value;
			}
		}

		public bool MembraneOnly
		{
			get { return mMembraneOnly; }
			set
			{
				CheckID();
				mMembraneOnly = value;
			}
		}

		public bool OverrideSize
		{
			get { return mOverrideSize; }
			set
			{
				CheckID();
				mOverrideSize = value;
			}
		}

		public double MaxElementArea
		{
			get { return mMaxElementArea; }
			set
			{
				CheckID();
				mMaxElementArea = value;
			}
		}

		public override void Write(BinaryWriter stream)
		{
			stream.Write(SaveVersion);
			base.Write(stream);
			stream.Write(mThickness);
			stream.Write(mIncludeSelfWeight);
			stream.Write(mMembraneOnly);
			stream.Write(mOverrideSize);
			stream.Write(mMaxElementArea);
			stream.Write(SaveVersion);
		}

		public override void Read(BinaryReader stream, IReadReference project)
		{
			var saveVersion = ReadFile.CheckVersion(stream, nameof(MeshSettings), SaveVersion);
			base.Read(stream, project);
			mThickness = stream.ReadDouble();
			// Streams older than 20160620 hold a material record after the thickness. It is read
			// and dropped so the later fields line up.
			if (saveVersion < 20160620)
			{
				MaterialFactory.Read(stream);
			}
			mIncludeSelfWeight = stream.ReadBoolean();
			mMembraneOnly = stream.ReadBoolean();
			mOverrideSize = stream.ReadBoolean();
			mMaxElementArea = stream.ReadDouble();
			ReadFile.DoubleCheckVersion(stream, saveVersion);
		}

		/// <summary>
		/// Copies only this class's fields; callers handle the base data themselves.
		/// </summary>
		private void Copy(MeshSettings toCopy)
		{
			mMembraneOnly = toCopy.mMembraneOnly;
			mThickness = toCopy.mThickness;
			mOverrideSize = toCopy.mOverrideSize;
			mMaxElementArea = toCopy.mMaxElementArea;
			mIncludeSelfWeight = toCopy.mIncludeSelfWeight;
		}

		private const int SaveVersion = 20170622;

		private double mThickness;
		private bool mIncludeSelfWeight;
		private bool mMembraneOnly;
		private bool mOverrideSize;
		private double mMaxElementArea;
	}
}
