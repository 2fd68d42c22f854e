/*
 * Holds a project's criteria (per-axis redundancy and overstrength factors, SDS, seismic design
 * and risk categories, project text, nodal tolerance and meshing settings) and saves, loads,
 * validates and copies them. Write and Read must handle the fields in exactly the same order. Read
 * also upgrades older files: it derives the mesh density from the stored element count and leaves
 * fields added later at their defaults. Every setter calls CheckID before storing its value. The
 * copy constructor, DeepClone and PrivateProjectAssignment all go through Copy to take every field
 * from another instance.
 */
using System;

using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using static IXRARIX.VisualPlate.Data.Structure.ModelBoundary;

namespace IXRARIX.VisualPlate.Data
{
	public class Criteria : BaseData, ICodeCombinationCriteria, Structure.IModelCriteria, FEA.LoadGeneration.ILoadCriteria
	{
		/// <summary>
		/// Inclusive bounds that IsValid enforces on NodalTolerance; the default of 1/16 = 0.0625
		/// lies between them.
		/// </summary>
		public const double LOW_NODE_TOLERANCE = 0.001;
		public const double HIGH_NODE_TOLERANCE = 36;

		/// <summary>
		/// Stream layout: a leading version int, the base data, three rho/omega pairs in X, Y, Z
		/// order, the scalar fields, the fields added in 20220304, and the version int again as a
		/// trailing check. Any change here needs a matching change in Read and a new version
		/// number.
		/// </summary>
		public override void Write(System.IO.BinaryWriter stream)
		{
			stream.Write((int)20220304); // version
			base.Write(stream);
			// Rho and omega are interleaved per axis, so Read must read them in the same
			// alternating order.
			for (int i = 0; i < 3; i++)
			{
				stream.Write(mRho[i]);
				stream.Write(mOmega[i]);
			}

			stream.Write(mSDS);
			stream.Write(mType5Irregularity);
			stream.Write((Int16)SeismicDesignCategory);
			stream.Write((Int16)mRiskCategory);
			stream.Write(mProjectTitle);
			stream.Write(mBilling);
			stream.Write(mProjectNotes);
			stream.Write(mNodalTolerance);
			stream.Write(mIgnoreOffsets);
			stream.Write(mApproximateElementCount);

			// VERSION 20220304:

			stream.Write((Int16)mMeshType);
			stream.Write((Int16)mCoordinateSystem);
			stream.Write(mConcreteEFactor);
			stream.Write((Int16)mOverlapThicknessType);
			mMeshOptions.Write(stream);

			// END 20220304

			stream.Write((int)20220304);
		}

		public override void Read(System.IO.BinaryReader stream, IReadReference project)
		{
			// CheckVersion returns the version stored in the file, and that version drives the
			// upgrade branches below.
			int version = ReadFile.CheckVersion(stream, "VACriteria", 20220304);
			base.Read(stream, project);

			for (int i = 0; i < 3; i++)
			{
				mRho[i] = stream.ReadDouble();
				mOmega[i] = stream.ReadDouble();
			}

			mSDS = stream.ReadDouble();
			mType5Irregularity = stream.ReadBoolean();
			this.mSeismicDesignCategory = (SeismicDesignCategory)(stream.ReadInt16());
			this.mRiskCategory = (RiskCategory)(stream.ReadInt16());
			mProjectTitle = stream.ReadString();
			mBilling = stream.ReadString();
			mProjectNotes = stream.ReadString();
			mNodalTolerance = stream.ReadDouble();
			mIgnoreOffsets = stream.ReadBoolean();
			mApproximateElementCount = stream.ReadInt32();
			
			// These files stored only the element count, so the density is inferred from it using
			// the same preset counts that the MeshType setter assigns. For example, 3000 becomes
			// Normal, while the default 2500 matches no preset and becomes UserDefined, keeping
			// its count.
			if (version < 20220304)
			{ // Before version 20220304, the approximate element count was entered directly
				this.mMeshType = MeshDensityType.UserDefined;
				if (this.mApproximateElementCount == 1000)
				{
					this.mMeshType = MeshDensityType.Coarse;
				}
				else if (this.mApproximateElementCount == 3000)
				{
					this.mMeshType = MeshDensityType.Normal;
				}
				else if (this.mApproximateElementCount == 5000)
				{
					this.mMeshType = MeshDensityType.Fine;
				}
				else
				{
					this.mMeshType = MeshDensityType.UserDefined;
				}
			}
			else
			{
				// Newer files store the mesh type directly. The element count was still read
				// above, so a UserDefined mesh keeps its own count.
				this.mMeshType = (MeshDensityType)stream.ReadInt16();
			}

			// The coordinate system, the concrete E factor and the overlap rule were added in
			// 20220304; older files keep the defaults.
			this.mCoordinateSystem = DefaultCoordinateSystem.Cartesian;
			// For older files the concrete E factor and overlap rule are not touched here, so they
			// keep the constructor's 1.0 and UseSum.
			if (version >= 20220304)
			{
				this.mCoordinateSystem = (DefaultCoordinateSystem)stream.ReadInt16();

				this.mConcreteEFactor = stream.ReadDouble();
				this.mOverlapThicknessType = (OverlapThickness)stream.ReadInt16();
			}

			// Files older than 20170816 carry no mesher options block, so the defaults are used.
			// Any newer file reads the block from this point, including files up to 20220304 that
			// lack the mesh type and coordinate fields.
			mMeshOptions = version < 20170816 ? MesherOptions.Default : new MesherOptions(stream);
			
			// Compares the trailing version int written by Write against the leading one, after
			// all fields have been consumed.
			IXRARIX.Core.Interfaces.ReadFile.DoubleCheckVersion(stream, version);
		}

		/// <summary>
		/// Defaults for a new project: unit factors on every axis, SDS 0.15, category A, risk
		/// category II, and a UserDefined mesh of 2500 elements.
		/// </summary>
		public Criteria() : base("Criteria")
		{
			this.mConcreteEFactor = 1.0;
			this.mOverlapThicknessType = OverlapThickness.UseSum;
			this.mRho = new double[3] { 1,1,1 };
			this.mOmega = new double[3] { 1, 1, 1 };
			this.mSDS = 0.15;
			this.mType5Irregularity = false;
			this.mSeismicDesignCategory = SeismicDesignCategory.A;
			this.mRiskCategory = RiskCategory.II;

			this.mProjectTitle = "";
			this.mBilling = "";
			this.mProjectNotes = "";
			this.mNodalTolerance = 1.0 / 16;
			this.mIgnoreOffsets = true;
			this.mApproximateElementCount = 2500;
			this.mMeshType = MeshDensityType.UserDefined;
			this.mCoordinateSystem = DefaultCoordinateSystem.Cartesian;
			this.mConcreteEFactor = 1.0;
			this.mOverlapThicknessType = OverlapThickness.UseSum;
			this.mMeshOptions = MesherOptions.Default;
		}

		/// <summary>
		/// Copies the base data from dc, then every criteria field through Copy.
		/// </summary>
		public Criteria(Criteria dc) : base(dc)
		{
			this.mConcreteEFactor = 1.0;
			this.mOverlapThicknessType = OverlapThickness.UseSum;
			this.Copy(dc);
		}

		/// <summary>
		/// Redundancy factors indexed 0 = X, 1 = Y, 2 = Z, as the Rho properties read them. IsValid
		/// expects exactly three, all above zero.
		/// </summary>
		private double[] mRho;
		/// <summary>
		/// Overstrength factors with the same X, Y, Z indexing, read through the Omega properties.
		/// </summary>
		private double[] mOmega;
		private double mSDS;
		private bool mType5Irregularity;
		private SeismicDesignCategory mSeismicDesignCategory;
		private RiskCategory mRiskCategory;
		private string mProjectTitle;
		private string mBilling;
		private string mProjectNotes;
		private double mNodalTolerance;
		private bool mIgnoreOffsets;
		/// <summary>
		/// Kept in step with mMeshType only through the MeshType setter and the upgrade in Read.
		/// </summary>
		private int mApproximateElementCount;
		private MeshDensityType mMeshType;
		private DefaultCoordinateSystem mCoordinateSystem;
		private double mConcreteEFactor;
		private OverlapThickness mOverlapThicknessType;
		private MesherOptions mMeshOptions;

		#region IModelCriteria Members
		/// <summary>
		/// Copy allocates new Rho and Omega arrays, so changing a factor on the clone does not
		/// reach this instance.
		/// </summary>
		public Criteria DeepClone()
		{
			return new Criteria(this);
		}

		/// <summary>
		/// Always the global Z axis; nothing here makes it configurable.
		/// </summary>
		public Cartesian VerticalDirection
		{
			get
			{
				return Cartesian.Z;
			}
		}

		public DefaultCoordinateSystem CoordinateSystem
		{
			get
			{
				return this.mCoordinateSystem;
			}

			set
			{
				// Like every setter in this class, calls CheckID before storing the new value.
				CheckID();
				this.mCoordinateSystem = value;
			}
		}

		public RiskCategory RiskCategory
		{
			get
			{
				return this.mRiskCategory;
			}

			set
			{
				CheckID();
				this.mRiskCategory = value;
			}
		}

		public int ApproximateElementCount
		{
			get
			{
				return this.mApproximateElementCount;
			}

			// Setting the count directly leaves MeshType unchanged, so a preset type can end up
			// paired with a different count.
			set
			{
				CheckID();
				this.mApproximateElementCount = value;
			}
		}

		public MeshDensityType MeshType
		{
			get
			{
				return this.mMeshType;
			}

			// The presets overwrite the element count (Coarse 1000, Normal 3000, Fine 5000), and
			// UserDefined leaves it alone. For example, setting Fine and then UserDefined keeps
			// 5000 until ApproximateElementCount is set.
			set
			{
				CheckID();
				this.mMeshType = value;
				if (this.mMeshType == MeshDensityType.Coarse)
				{
					this.mApproximateElementCount = 1000;
				}
				else if (this.mMeshType == MeshDensityType.Normal)
				{
					this.mApproximateElementCount = 3000;
				}
				else if (this.mMeshType == MeshDensityType.Fine)
				{
					this.mApproximateElementCount = 5000;
				}
			}
		}

		public double ConcreteEFactor
		{
			get
			{
				return this.mConcreteEFactor;
			}

			set
			{
				this.CheckID();
				this.mConcreteEFactor = value;
			}
		}

		public OverlapThickness OverlapThicknessType
		{
			get
			{
				return mOverlapThicknessType;
			}

			set
			{
				this.CheckID();
				this.mOverlapThicknessType = value;
			}
		}

		public MesherOptions MesherOptions
		{
			get
			{
				return this.mMeshOptions;
			}
			set
			{
				CheckID();
				this.mMeshOptions = value;
			}
		}
		#endregion


		#region ISeismicLoadCriteria Members

		public double SDS
		{
			get
			{
				return this.mSDS;
			}

			set
			{
				this.CheckID();
				this.mSDS = value;
			}
		}

		public SeismicDesignCategory SeismicDesignCategory
		{
			get
			{
				return this.mSeismicDesignCategory;
			}

			set
			{
				this.CheckID();
				this.mSeismicDesignCategory = value;
			}
		}

		public bool Type5Irregularity
		{
			get
			{
				return this.mType5Irregularity;
			}

			set
			{
				this.CheckID();
				this.mType5Irregularity = value;
			}
		}

		/// <summary>
		/// Reads and writes slot 0 of mOmega; OmegaY and OmegaZ use slots 1 and 2, and the Rho
		/// properties follow the same pattern.
		/// </summary>
		public double OmegaX
		{
			get
			{
				return this.mOmega[0];
			}

			set
			{
				this.CheckID();
				this.mOmega[0] = value;
			}
		}

		public double OmegaY
		{
			get
			{
				return this.mOmega[1];
			}

			set
			{
				this.CheckID();
				this.mOmega[1] = value;
			}
		}

		public double OmegaZ
		{
			get
			{
				return this.mOmega[2];
			}

			set
			{
				this.CheckID();
				this.mOmega[2] = value;
			}
		}

		public double RhoX
		{
			get
			{
				return this.mRho[0];
			}

			set
			{
				this.CheckID();
				this.mRho[0] = value;
			}
		}

		public double RhoY
		{
			get
			{
				return this.mRho[1];
			}

			set
			{
				this.CheckID();
				this.mRho[1] = value;
			}
		}

		public double RhoZ
		{
			get
			{
				return this.mRho[2];
			}

			set
			{
				this.CheckID();
				this.mRho[2] = value;
			}
		}
		#endregion


		#region ISummaryCriteria Members

		public string ProjectTitle
		{
			get
			{
				return this.mProjectTitle;
			}

			set
			{
				CheckID();
				this.mProjectTitle = value;
			}
		}

		public string BillingInformation
		{
			get
			{
				return mBilling;
			}

			set
			{
				CheckID();
				this.mBilling = value;
			}
		}

		public string ProjectNotes
		{
			get
			{
				return mProjectNotes;
			}

			set
			{
				CheckID();
				this.mProjectNotes = value;
			}
		}
		#endregion


		#region ISwitchCriteria Members

		public double NodalTolerance
		{
			get
			{
				return this.mNodalTolerance;
			}

			set
			{
				this.CheckID();
				this.mNodalTolerance = value;
			}
		}
		#endregion

		#region ILoadCriteria Members

		/// <summary>
		/// Constant false, so these criteria never request notional load cases.
		/// </summary>
		public bool NeedNotionalLoadCases
		{
			get
			{
				return false;
			}
		}
		#endregion


		/// <summary>
		/// Returns the message for the first failing check in the order rho, omega, SDS, nodal
		/// tolerance, or otherwise whatever the mesher options' IsValid returns. For example, rho
		/// {1, 0, 1} returns the redundancy message without looking at omega.
		/// </summary>
		public override string IsValid()
		{
			string ss = null;
			if (ss == null)
			{
				// The assertions cover a missing or wrongly sized array before the loop indexes
				// three slots.
				Debugging.AssertObject(mRho, "the array of redundancy factors is missing");
				Debugging.AssertCondition((this.mRho.Length == 3), "the array of redundancy factors is the wrong size");
				for (int i = 0; i < 3; i++)
				{
					if (this.mRho[i] <= 0)
					{
						ss = "redundancy factors must be greater than zero.";
						break;
					}
				}

				if (ss == null)
				{
					Debugging.AssertObject(mOmega, "the array of over strength factors is missing");
					Debugging.AssertCondition((this.mOmega.Length == 3), "the array of over strength factors is the wrong size");
					for (int i = 0; i < 3; i++)
					{
						if (this.mOmega[i] <= 0)
						{
							ss = "overstrength factors must be greater than zero.";
							break;
						}
					}
				}

				if (ss == null)
				{
					if (this.mSDS <= 0)
					{
						ss = "SDS must be positive";
					}
					else if (this.mNodalTolerance < LOW_NODE_TOLERANCE
						|| this.mNodalTolerance > HIGH_NODE_TOLERANCE)
					{
						// The message shows both bounds in the small length unit, through the
						// program's unit display.
						ss = String.Format("Nodal tolerance must be between {0} and {1} (inclusive)",
							Unit.show(ETUnit.LENGTH_SMALL_UNIT, LOW_NODE_TOLERANCE, ETUnitFormat.NICE_UNIT),
							Unit.show(ETUnit.LENGTH_SMALL_UNIT, HIGH_NODE_TOLERANCE, ETUnitFormat.NICE_UNIT));
					}
				}
			}
			return ss ?? this.mMeshOptions.IsValid();
		}

		/// <summary>
		/// The incoming data is taken as a Criteria and passed to the base, then every field is
		/// copied from it.
		/// </summary>
		public override void PrivateProjectAssignment(IBaseData d)
		{
			Criteria cri = d as Criteria;
			base.PrivateProjectAssignment(cri);
			Copy(cri);
		}

		/// <summary>
		/// Allocates new arrays rather than reusing crit's, so the two instances never share rho or
		/// omega storage.
		/// </summary>
		private void Copy(Criteria crit)
		{
			this.mRho = new double[3];
			this.mOmega = new double[3];
			for (int i = 0; i < 3; i++)
			{
                this.mRho[i] = crit.mRho[i];
                this.mOmega[i] = crit.mOmega[i];
            }

            mSDS = crit.mSDS;
            mType5Irregularity = crit.mType5Irregularity;
            mSeismicDesignCategory = crit.mSeismicDesignCategory;
            mRiskCategory = crit.mRiskCategory;
            mProjectTitle = crit.mProjectTitle;
            mBilling = crit.mBilling;
            mProjectNotes = crit.mProjectNotes;
            mNodalTolerance = crit.mNodalTolerance;
            mIgnoreOffsets = crit.mIgnoreOffsets;
            mApproximateElementCount = crit.mApproximateElementCount;
            mMeshType = crit.mMeshType;
            mCoordinateSystem = crit.mCoordinateSystem;
            mConcreteEFactor = crit.mConcreteEFactor;
            mOverlapThicknessType = crit.OverlapThicknessType;
            mMeshOptions = crit.mMeshOptions;
        }
    }
}
