/*
 * Shows a PointSupport in a property grid without changing it. Edits to the name, or to the
 * support type or stiffness of the Z translation and the X and Y rotations, each produce a copy in
 * mTemplate holding just that change. Coordinate edits go through a nested UILocation and mesh
 * refinement edits through a Builder; when no direct edit is pending, the Template getter turns
 * those into a PointSupport copy. Visible shows a stiffness only when the type for its direction
 * is SpecifiedK, and EnumConverter gives the three type properties one shared name map. Update
 * swaps in a new support and drops pending edits.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using IXRARIX.Core.Utility;
    using IXRARIX.Core.Utility.Reflection;
    using IXRARIX.Core.Units;
    using IXRARIX.Data;
    using IXRARIX.Data.TwoD;
    using static IXRARIX.Data.TwoD.MeshRefinement;
    using IXRARIX.VisualPlate.Data.Structure;

    [DisplayName("Point Support")]
    public class UIPointSupport : IXRARIX.Data.UIObject
    {
        private PointSupport mWrappedPointSupport;

        /// <summary>
        /// A copy carrying the single latest direct edit, or null. Every setter resets it first, so
        /// only the last edit survives.
        /// </summary>
        private PointSupport mTemplate;

        private UILocation mUILocation;

        /// <summary>
        /// Seeded from the support's refinement; edits made to it are noticed only when Template
        /// compares its snapshot with the wrapped refinement.
        /// </summary>
        private readonly Builder mMeshRefinement;

        public UIPointSupport(PointSupport p)
        {
            Debugging.AssertObject(p, "Point Support sent to UIPointSupport");
            mWrappedPointSupport = p;
            mTemplate = null;
            mUILocation = new UILocation(p, "Point Support");
            mMeshRefinement = new Builder(p.Refinement);
        }

        [Category("General")]
        public string Name
        {
            get
            {
                return mWrappedPointSupport.Name;
            }
            set
            {
                mTemplate = null;
                if (value != Name)
                {
                    mTemplate = new PointSupport(mWrappedPointSupport);
                    mTemplate.Name = value;
                }
            }
        }

        public UILocation Location
        {
            get
            {
                return mUILocation;
            }
        }

        [Category("Support Type")]
        [DisplayName("Force-Z")]
        [Description("The type of support used in the Z direction.")]
        public PointSupportType SupportFz
        {
            get
            {
                return mWrappedPointSupport.DZ.Type;
            }
            set
            {
                // Choosing the current type cancels a pending edit. The new DZ is derived from the
                // wrapped support's DZ, not from an earlier template.
                mTemplate = null;
                if (value != SupportFz)
                {
                    mTemplate = new PointSupport(mWrappedPointSupport);
                    mTemplate.DZ = mWrappedPointSupport.DZ.With(value);
                }
            }
        }

        [Category("Support Type")]
        [DisplayName("Stiffness-Fz")]
        [Description("The support's axial stiffness.  For an end bearing support this can be calulated using AE/L.")]
        [Units(ETUnit.LINEAR_FORCE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double StiffnessFz
        {
            get
            {
                return mWrappedPointSupport.DZ.K;
            }
            set
            {
                mTemplate = null;
                // Same pattern, using the With overload that takes the new stiffness as a double.
                if (!DoubleUtility.Equals(value, StiffnessFz))
                {
                    mTemplate = new PointSupport(mWrappedPointSupport);
                    mTemplate.DZ = mWrappedPointSupport.DZ.With(value);
                }
            }
        }

        [Category("Support Type")]
        [DisplayName("Moment-X")]
        [Description("The type of support used in the rotational X direction.")]
        public PointSupportType SupportRx
        {
            get
            {
                return mWrappedPointSupport.RX.Type;
            }
            set
            {
                mTemplate = null;
                if (value != SupportRx)
                {
                    mTemplate = new PointSupport(mWrappedPointSupport);
                    mTemplate.RX = mWrappedPointSupport.RX.With(value);
                }
            }
        }


        [Category("Support Type")]
        [DisplayName("Stiffness-Rx")]
        [Description("The support's rotational X stiffness.")]
        [Units(ETUnit.ROTATIONAL_STIFFNESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double StiffnessRx
        {
            get
            {
                return mWrappedPointSupport.RX.K;
            }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, StiffnessRx))
                {
                    mTemplate = new PointSupport(mWrappedPointSupport);
                    mTemplate.RX = mWrappedPointSupport.RX.With(value);
                }
            }
        }

        [Category("Support Type")]
        [DisplayName("Moment-Y")]
        [Description("The type of support used in the rotational Y direction.")]
        public PointSupportType SupportRy
        {
            get
            {
                return mWrappedPointSupport.RY.Type;
            }
            set
            {
                mTemplate = null;
                if (value != SupportRy)
                {
                    mTemplate = new PointSupport(mWrappedPointSupport);
                    mTemplate.RY = mWrappedPointSupport.RY.With(value);
                }
            }
        }

        [Category("Support Type")]
        [DisplayName("Stiffness-Ry")]
        [Description("The support's rotational Y stiffness.")]
        [Units(ETUnit.ROTATIONAL_STIFFNESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double StiffnessRy
        {
            get
            {
                return mWrappedPointSupport.RY.K;
            }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(value, StiffnessRy))
                {
                    mTemplate = new PointSupport(mWrappedPointSupport);
                    mTemplate.RY = mWrappedPointSupport.RY.With(value);
                }
            }
        }

        public Builder MeshRefinement
        {
            get { return mMeshRefinement; }
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            if (propertyName == "SupportFz")
            {
                return true;
            }
            // Reads the wrapped type, not a pending template, so picking SpecifiedK shows this row
            // only after Update supplies a support that has that type.
            if (propertyName == "StiffnessFz")
            {
                return SupportFz == PointSupportType.SpecifiedK;
            }

            if (propertyName == "SupportRx")
            {
                return true;
            }
            if (propertyName == "StiffnessRx")
            {
                return SupportRx == PointSupportType.SpecifiedK;
            }

            if (propertyName == "SupportRy")
            {
                return true;
            }
            if (propertyName == "StiffnessRy")
            {
                return SupportRy == PointSupportType.SpecifiedK;
            }

            return base.Visible(propertyName, categoryName);
        }

        /// <summary>
        /// Static and lazy: it is built from ModelEnumns.PointSupportTypes, with names from
        /// ModelEnumns.Name, on the first request for a type property, and is then shared by all
        /// instances.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mSupportTypeMap = MakeLazyMap(ModelEnumns.PointSupportTypes, s => ModelEnumns.Name(s));
        public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            // All three type properties take PointSupportType values, so they share one map.
            if (propertyName == "SupportFz" || propertyName == "SupportRx" || propertyName == "SupportRy")
            {
                return mSupportTypeMap.Value;
            }

            return base.EnumConverter(propertyName);
        }

        [Browsable(false)]
        public PointSupport WrappedSupport
        {
            get
            {
                return mWrappedPointSupport;
            }
        }

        [Browsable(false)]
        public PointSupport Template
        {
            get
            {
                // The order is: a direct edit already in mTemplate, then a location edit, then a
                // refinement edit. A copy built here stays in mTemplate until a setter,
                // ClearTemplates or Update resets it.
                if (mTemplate == null)
                {
                    if (mUILocation.Template != null)
                    {
                        mTemplate = new PointSupport(mWrappedPointSupport);
                        mTemplate.X = mUILocation.Template.X;
                        mTemplate.Y = mUILocation.Template.Y;
                    }
                    else
                    {
                        MeshRefinement refinement = MeshRefinement.ToImmutable();
                        // When the snapshot matches the wrapped refinement, Template stays null,
                        // meaning there is no pending change.
                        if (refinement != mWrappedPointSupport.Refinement)
                        {
                            mTemplate = new PointSupport(mWrappedPointSupport) { Refinement = refinement };
                        }
                    }
                }
                return mTemplate;
            }
        }

        public void Update(PointSupport m)
        {
            mWrappedPointSupport = m;
            // The location is pointed at the new support; its setter also drops the location's own
            // pending edit.
            mUILocation.Wrapped = m;
            // The builder is reloaded so that refinement edits are compared against the new
            // support.
            MeshRefinement.Assign(m.Refinement);
            ClearTemplates();
        }

        public void ClearTemplates()
        {
            mTemplate = null;
            mUILocation.Template = null;
        }
    }
}
