/*
 * Holds the computed section properties of a cross-section as an immutable snapshot, built through
 * a nested mutable Builder. The Builder's default constructor seeds every Prop with 0 and every
 * PlasticProp with null, using the enum member lists cached by Extensions. Because of that
 * seeding, the keyed getters on SimpleProperties find their key whenever the instance came from a
 * Builder. Callers set values through the Builder's indexers, append parts, then call ToImmutable;
 * ToBuilder turns a snapshot back into a Builder for revision. Each PartProperties pairs a name
 * and material with its own SimpleProperties, so a composite section can carry results for each of
 * its parts.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Core.ShapeCalculator
{
    /// <summary>
    /// Immutable result object whose constructor is private, so instances come only from
    /// Builder.ToImmutable. The ComponentModel attributes on each property carry description,
    /// category, display name and units for property-grid style display.
    /// </summary>
    public class SimpleProperties
    {
        /// <summary>
        /// One value per Prop. Every elastic getter indexes this dictionary directly, so a key
        /// absent here would throw KeyNotFoundException rather than yield 0.
        /// </summary>
        private readonly ImmutableDictionary<Prop, double> mData;
        /// <summary>
        /// Nullable values: null means the plastic quantity was not set, which is the Builder's
        /// default for every PlasticProp.
        /// </summary>
        private readonly ImmutableDictionary<PlasticProp, double?> mPlastic;

        /// <summary>
        /// Copied unchanged from Builder.HadMultipleModuli; nothing in this class computes it.
        /// </summary>
        private readonly bool mMultipleModuli;
        private readonly bool mMultipleFy;

        /// <summary>
        /// Part results in the order they were added to the Builder, which is the order FindPart
        /// searches.
        /// </summary>
        private readonly ImmutableList<PartProperties> mParts;

        /// <summary>
        /// Receives collections that are already immutable, so storing the references is enough to
        /// keep this instance unchanged afterwards.
        /// </summary>
        private SimpleProperties(ImmutableDictionary<Prop, double> data, ImmutableDictionary<PlasticProp, double?> plastic, ImmutableList<PartProperties> parts, bool multipleE, bool multipleFy)
        {
            mData = data;
            mPlastic = plastic;
            mParts = parts;
            mMultipleModuli = multipleE;
            mMultipleFy = multipleFy;
        }

        /// <summary>
        /// The returned Builder starts from this instance's values; edits to it and a later
        /// ToImmutable produce a new object and leave this one as it was.
        /// </summary>
        public Builder ToBuilder()
        {
            return new Builder(this);
        }

        [Description("Overall maximum dimension in the Y direction")]
        [Category("Overall")]
        [DisplayName("Depth")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Depth => mData[Prop.Depth];

        [Description("Overall maximum dimension in the X direction")]
        [DisplayName("Width")]
        [Category("Overall")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Width => mData[Prop.Width];

        [Description("Distance around the boundary of the shape")]
        [Category("Overall")]
        [DisplayName("Perimeter")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Perimeter => mData[Prop.Perimeter];

        [Description("Weight per unit-length of the net section, if it were extruded out of plane.")]
        [Category("Overall")]
        [DisplayName("Weight")]
        [Units(ETUnit.LINEAR_FORCE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Weight => mData[Prop.Weight];

        /// <summary>
        /// Reference modulus for transformed properties; per the description, a part with modulus E
        /// counts with ratio n = E / EBase, e.g. E = 2 × EBase gives n = 2.
        /// </summary>
        [Description("Base modulus of elasticity. Used in calculations having transformed properties (n = E/Ebase)")]
        [Category("Overall")]
        [DisplayName("E_base")]
        [Units(ETUnit.STRESS_UNIT)]
        public double EBase => mData[Prop.EBase];

        [Description("Base yield stress. Used in calculations having transformed properties (Fy/Fybase)")]
        [Category("Overall")]
        [DisplayName("Fy_base")]
        [Units(ETUnit.STRESS_UNIT)]
        public double FyBase => mData[Prop.FyBase];

        [Description("Cross-sectional area")]
        [Category("Geometric Properties")]
        [DisplayName("Area")]
        [Units(ETUnit.AREA_SMALL_UNIT)]
        [Elastic]
        public double Area => mData[Prop.Area];

        [Description("Moment of inertia about the centroidal x-axis")]
        [Category("Geometric Properties")]
        [DisplayName("Ix")]
        [Units(ETUnit.INERTIA_UNIT)]
        [Elastic]
        public double Ix => mData[Prop.Ix];

        [Description("Moment of inertia about the centroidal y-axis")]
        [Category("Geometric Properties")]
        [DisplayName("Iy")]
        [Units(ETUnit.INERTIA_UNIT)]
        [Elastic]
        public double Iy => mData[Prop.Iy];

        [Description("Product of inertia about the centroidal x and y-axes")]
        [Category("Geometric Properties")]
        [DisplayName("Ixy")]
        [Units(ETUnit.INERTIA_UNIT)]
        [Elastic]
        public double Ixy => mData[Prop.Ixy];

        [Description("Radius of gyration about the x-axis")]
        [Category("Geometric Properties")]
        [DisplayName("rx")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Elastic]
        public double rx => mData[Prop.rx];

        [Description("Radius of gyration about the y-axis")]
        [Category("Geometric Properties")]
        [DisplayName("ry")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Elastic]
        public double ry => mData[Prop.ry];

        /// <summary>
        /// The Plus and Minus pair gives separate moduli toward the two extreme fibres; they differ
        /// whenever the centroid is not midway between those fibres.
        /// </summary>
        [Description("Elastic section modulus about the x-axis in the positive y direction")]
        [Category("Geometric Properties")]
        [DisplayName("Sx+")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Elastic]
        public double SxPlus => mData[Prop.SxPlus];

        [Description("Elastic section modulus about the x-axis in the negative y direction")]
        [Category("Geometric Properties")]
        [DisplayName("Sx-")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Elastic]
        public double SxMinus => mData[Prop.SxMinus];

        [Description("Elastic section modulus about the y-axis in the positive x direction")]
        [Category("Geometric Properties")]
        [DisplayName("Sy+")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Elastic]
        public double SyPlus => mData[Prop.SyPlus];

        [Description("Elastic section modulus about the y-axis in the negative x direction")]
        [Category("Geometric Properties")]
        [DisplayName("Sy-")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Elastic]
        public double SyMinus => mData[Prop.SyMinus];

        [Description("X coordinate of the cross-section's centroid relative to the global origin")]
        [Category("Geometric Properties")]
        [DisplayName("Xc")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Elastic]
        public double CentroidX => mData[Prop.CentroidX];

        [Description("Y coordinate of the cross-section's centroid relative to the global origin")]
        [Category("Geometric Properties")]
        [DisplayName("Yc")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Elastic]
        public double CentroidY => mData[Prop.CentroidY];

        [Description("Moment of inertia about the major principal axis")]
        [Category("Principal Properties")]
        [DisplayName("I1")]
        [Units(ETUnit.INERTIA_UNIT)]
        [Elastic]
        public double I1 => mData[Prop.I1];

        [Description("Moment of inertia about the minor principal axis")]
        [Category("Principal Properties")]
        [DisplayName("I2")]
        [Units(ETUnit.INERTIA_UNIT)]
        [Elastic]
        public double I2 => mData[Prop.I2];

        /// <summary>
        /// Reported in ANGLE_UNIT; the conversion from the stored value is left to whatever reads
        /// the Units attribute.
        /// </summary>
        [Description("Orientation of the major principal axis, counterclockwise from the x-axis")]
        [Category("Principal Properties")]
        [DisplayName("α")]
        [Units(ETUnit.ANGLE_UNIT)]
        [Elastic]
        public double PrincipalAngle => mData[Prop.PrincipalAngle];

        [Description("Radius of gyration about the major principal axis")]
        [Category("Principal Properties")]
        [DisplayName("r1")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Elastic]
        public double r1 => mData[Prop.r1];

        [Description("Radius of gyration about the minor principal axis")]
        [Category("Principal Properties")]
        [DisplayName("r2")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Elastic]
        public double r2 => mData[Prop.r2];

        [Description("Elastic section modulus about the major principal axis in the positive minor principal direction")]
        [Category("Principal Properties")]
        [DisplayName("S1+")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Elastic]
        public double S1Plus => mData[Prop.S1Plus];

        [Description("Elastic section modulus about the major principal axis in the negative minor principal direction")]
        [Category("Principal Properties")]
        [DisplayName("S1-")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Elastic]
        public double S1Minus => mData[Prop.S1Minus];

        [Description("Elastic section modulus about the minor principal axis in the positive major principal direction")]
        [Category("Principal Properties")]
        [DisplayName("S2+")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Elastic]
        public double S2Plus => mData[Prop.S2Plus];

        [Description("Elastic section modulus about the minor principal axis in the negative major principal direction")]
        [Category("Principal Properties")]
        [DisplayName("S2-")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Elastic]
        public double S2Minus => mData[Prop.S2Minus];

        [Description("Polar moment of inertia about the centroid")]
        [Category("Polar Properties")]
        [DisplayName("Ip")]
        [Units(ETUnit.INERTIA_UNIT)]
        [Elastic]
        public double Ip => mData[Prop.Ip];

        [Description("Polar radius of gyration")]
        [Category("Polar Properties")]
        [DisplayName("rp")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Elastic]
        public double rp => mData[Prop.rp];

        /// <summary>
        /// Null when no plastic value was set for this key, so callers must handle a missing Zx
        /// instead of reading it as zero.
        /// </summary>
        [Description("Plastic section modulus about the x plastic neutral axis")]
        [Category("Plastic Properties")]
        [DisplayName("Zx")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Plastic]
        public double? Zx => mPlastic[PlasticProp.Zx];

        [Description("Plastic section modulus about the y plastic neutral axis")]
        [Category("Plastic Properties")]
        [DisplayName("Zy")]
        [Units(ETUnit.SECTION_MODULUS_UNIT)]
        [Plastic]
        public double? Zy => mPlastic[PlasticProp.Zy];

        [Description("Location of the cross-section's Y plastic neutral axis relative to the global origin.")]
        [Category("Plastic Properties")]
        [DisplayName("Xpna")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Plastic]
        public double? Xpna => mPlastic[PlasticProp.Xpna];

        [Description("Location of the cross-section's X plastic neutral axis relative to the global origin.")]
        [Category("Plastic Properties")]
        [DisplayName("Ypna")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [Plastic]
        public double? Ypna => mPlastic[PlasticProp.Ypna];

        /// <summary>
        /// Hidden from property grids by Browsable(false); it is a flag about how the result was
        /// built, not a section property.
        /// </summary>
        [Browsable(false)]
        public bool HadMultipleModuli => mMultipleModuli;

        [Browsable(false)]
        public bool HadMultipleFy => mMultipleFy;

        /// <summary>
        /// Carries Elastic but no Description or Units, so a grid shows it without the metadata the
        /// scalar properties have.
        /// </summary>
        [Elastic]
        public ImmutableList<PartProperties> Parts => mParts;

        /// <summary>
        /// Compares names case-insensitively under the current culture and returns the first match
        /// in insertion order, so duplicate names resolve to the earliest added part. It returns
        /// null when nothing matches.
        /// </summary>
        public PartProperties FindPart(string name)
        {
            return Parts.FirstOrDefault(p => string.Equals(name, p.Name, System.StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Mutable counterpart used to assemble a SimpleProperties; reuse after ToImmutable is
        /// allowed, because each snapshot is independent of later edits.
        /// </summary>
        public class Builder
        {
            private readonly ImmutableDictionary<Prop, double>.Builder mData;
            private readonly ImmutableDictionary<PlasticProp, double?>.Builder mPlastic;
            private readonly ImmutableList<PartProperties>.Builder mParts;

            /// <summary>
            /// Fresh builder with every key present, so the indexers and the later getters never
            /// miss a key.
            /// </summary>
            public Builder()
            {
                this.mData = ImmutableDictionary.CreateBuilder<Prop, double>();

                // Each elastic Prop starts at 0, so a value never assigned reads as zero in the
                // result.
                foreach (var p in Extensions.Props)
                {
                    mData.Add(p, 0);
                }

                this.mPlastic = ImmutableDictionary.CreateBuilder<PlasticProp, double?>();

                // Each plastic key starts at null, marking the value as not set.
                foreach (var p in Extensions.PlasticProps)
                {
                    mPlastic.Add(p, null);
                }

                this.mParts = ImmutableList.CreateBuilder<PartProperties>();

                // Both flags start false; whoever fills the builder raises them.
                HadMultipleModuli = false;
                HadMultipleFy = false;
            }

            /// <summary>
            /// Copies every value, part and flag of an existing snapshot, so a caller can change a
            /// few entries and rebuild without recomputing the rest.
            /// </summary>
            public Builder(SimpleProperties props)
            {
                this.mData = props.mData.ToBuilder();
                this.mPlastic = props.mPlastic.ToBuilder();
                this.mParts = props.Parts.ToBuilder();

                HadMultipleModuli = props.HadMultipleModuli;
                HadMultipleFy = props.HadMultipleFy;
            }

            public bool HadMultipleModuli { get; set; }
            public bool HadMultipleFy { get; set; }

            /// <summary>
            /// The setter adds or replaces the entry. The getter throws for a key not present,
            /// which the seeding prevents for keys listed by Extensions.Props.
            /// </summary>
            public double this[Prop p]
            {
                get { return mData[p]; }
                set { mData[p] = value; }
            }

            /// <summary>
            /// Assigning null clears a plastic value back to the not-set state.
            /// </summary>
            public double? this[PlasticProp p]
            {
                get { return mPlastic[p]; }
                set { mPlastic[p] = value; }
            }

            /// <summary>
            /// Appends to the end; no check for a repeated name, so FindPart on the result returns
            /// the first of any duplicates.
            /// </summary>
            public void AddPart(PartProperties flow)
            {
                this.mParts.Add(flow);
            }

            /// <summary>
            /// Freezes the current contents into a new SimpleProperties; later changes to this
            /// builder do not reach the returned object.
            /// </summary>
            public SimpleProperties ToImmutable()
            {
                return new SimpleProperties(mData.ToImmutable(), mPlastic.ToImmutable(), mParts.ToImmutable(), HadMultipleModuli, HadMultipleFy);
            }
        }
    }

    /// <summary>
    /// Marks the property as only being accurate for elastic-mode
    /// </summary>
    public class ElasticAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Marks the property as only being accurate for plastic-mode
    /// </summary>
    public class PlasticAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Caches the members of the Prop and PlasticProp enums, which the Builder iterates to seed its
    /// dictionaries.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Lazy defers building each list until its Value is first read, then reuses the same list
        /// on every later access.
        /// </summary>
        private static readonly System.Lazy<IReadOnlyList<Prop>> mProps;
        private static readonly System.Lazy<IReadOnlyList<PlasticProp>> mPlasticProps;

        /// <summary>
        /// Only assigns the Lazy wrappers; the enum lists themselves are built on first use of
        /// Props or PlasticProps.
        /// </summary>
        static Extensions()
        {
            mProps = Utility.EnumHelpers.BuildLazyCollection<Prop>();
            mPlasticProps = Utility.EnumHelpers.BuildLazyCollection<PlasticProp>();
        }

        /// <summary>
        /// Exposes the cached list as IEnumerable, so callers can enumerate it but are not handed
        /// the list type.
        /// </summary>
        public static IEnumerable<Prop> Props
        {
            get { return mProps.Value; }
        }

        public static IEnumerable<PlasticProp> PlasticProps
        {
            get { return mPlasticProps.Value; }
        }
    }

    /// <summary>
    /// Result for one named part of a composite section: its material and the SimpleProperties
    /// computed for that part alone.
    /// </summary>
    public class PartProperties
    {
        private readonly string mName;
        private readonly IMeshMaterial mMaterial;
        private readonly SimpleProperties mProperties;

        public string Name
        {
            get { return mName; }
        }

        public IMeshMaterial Material
        {
            get { return mMaterial; }
        }

        public SimpleProperties Properties
        {
            get { return mProperties; }
        }

        /// <summary>
        /// Debugging assertions check the name string and the material and properties objects; each
        /// message names the argument and this class to locate the failing call.
        /// </summary>
        public PartProperties(string name, IMeshMaterial material, SimpleProperties properties)
        {
            Utility.Debugging.AssertString(name, nameof(name) + " sent to " + nameof(PartProperties));
            Utility.Debugging.AssertObject(material, nameof(material) + " sent to " + nameof(PartProperties));
            Utility.Debugging.AssertObject(properties, nameof(properties) + " sent to " + nameof(PartProperties));
            this.mName = name;
            this.mMaterial = material;
            this.mProperties = properties;
        }
    }
}
