/*
 * Defines the immutable materials: a shared base with stiffness, Poisson's ratio, weight density
 * and thermal expansion, and concrete, steel and aluminum kinds that add their strengths. A
 * material is built only from its builder, and ToBuilder goes the other way, with Fill copying the
 * common values so an edit is ToBuilder, change, ToMaterial. IsValid and IsSameMaterial are
 * layered, each kind checking its own values and then calling the base. Weight densities are
 * kip/in^3, so the default concrete's 150 pcf is stored as 0.150 / 1728, about 8.68e-5.
 * EqualMaterials puts IsSameMaterial behind IEqualityComparer for sets and dictionaries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data.Materials.Builders;

namespace IXRARIX.Data.Materials
{
    /// <summary>
    /// An engineering material, immutable; changes go through ToBuilder. Values are in internal
    /// units (ksi, kip/in^3, 1/F). Path names it in the database: "IXRARIX\Concrete\Concrete (F'c
    /// = 4 ksi)" for a shipped material, "User\..." for one the user added.
    /// </summary>
    public abstract class Material : IMaterial
    {
        /// <summary>
        /// Protected, so a material only comes into being through a subclass constructor that takes
        /// its matching builder.
        /// </summary>
        protected Material(MaterialBuilder builder)
        {
            Path = builder.Path;
            ShortName = builder.ShortName;
            E = builder.E;
            Nu = builder.Nu;
            Gamma = builder.Gamma;
            Alpha = builder.Alpha;
            IsCustom = builder.IsCustom;
            Color = builder.Color;
        }

        /// <summary>
        /// Hidden from property grids; ShortName is shown in its place under the caption "Name".
        /// </summary>
        [Browsable(false)]
        public string Path { get; }

        [DisplayName("Name")]
        public string ShortName { get; }

        public double E { get; }
        public double Nu { get; }
        public double Gamma { get; }
        public double Alpha { get; }

        /// <summary>
        /// True when the values were changed from the database material of that path.
        /// </summary>
        public bool IsCustom { get; }

        /// <summary>
        /// The colour the material is drawn with.
        /// </summary>
        [Browsable(false)]
        public IXRARIXColor Color { get; }

        /// <summary>
        /// Gives a new builder of the same kind, so ToBuilder().ToMaterial() rebuilds a material
        /// with the same values.
        /// </summary>
        public abstract MaterialBuilder ToBuilder();

        /// <summary>
        /// Null when the values are usable, else the first problem. A zero weight density is
        /// allowed (a material without self weight).
        /// </summary>
        public virtual string IsValid()
        {
            // Written as negated comparisons so that NaN, for which every comparison is false, is
            // rejected as well as zero and negative values.
            if (!(E > 0.0))
                return "E must be positive.";
            // Both ends are allowed: Nu = 0 and Nu = 1 pass, while 1.0001 fails.
            if (!(Nu >= 0.0 && Nu <= 1.0))
                return "Poisson's ratio must be between 0 and 1.";
            if (!(Gamma >= 0.0))
                return "The weight density cannot be negative.";
            if (!(Alpha > 0.0))
                return "The coefficient of thermal expansion must be positive.";
            return null;
        }

        /// <summary>
        /// Same kind, name and values.
        /// </summary>
        public virtual bool IsSameMaterial(Material other)
        {
            // The runtime type test comes first, so the overrides in the subclasses can cast other
            // to their own type once the base has returned true. Numbers compare through
            // DoubleUtility.Equals rather than exactly, while Path and ShortName must match as
            // strings.
            return other != null && other.GetType() == GetType() && other.Path == Path && other.ShortName == ShortName
                && DoubleUtility.Equals(other.E, E) && DoubleUtility.Equals(other.Nu, Nu)
                && DoubleUtility.Equals(other.Gamma, Gamma) && DoubleUtility.Equals(other.Alpha, Alpha);
        }

        public override string ToString() => ShortName;

        /// <summary>
        /// Copies the common values into a builder.
        /// </summary>
        protected T Fill<T>(T builder) where T : MaterialBuilder
        {
            // Sets only the common values and returns the same builder with its own type, so a
            // subclass can set its fields in an object initializer and pass the result straight
            // through.
            builder.Path = Path;
            builder.ShortName = ShortName;
            builder.E = E;
            builder.Nu = Nu;
            builder.Gamma = Gamma;
            builder.Alpha = Alpha;
            builder.IsCustom = IsCustom;
            builder.Color = Color;
            return builder;
        }
    }

    //----------------------------------------------------------------------------------------------

    public sealed class Concrete : Material
    {
        public Concrete(ConcreteBuilder builder) : base(builder)
        {
            Fc = builder.Fc;
        }

        /// <summary>
        /// Normal weight concrete of f'c = 4 ksi: E = 57000 sqrt(4000 psi) = 3605 ksi, 150 pcf.
        /// </summary>
        public static Concrete Default { get; } = new ConcreteBuilder
        {
            Path = "IXRARIX\\Concrete\\Concrete (F'c = 4 ksi)",
            ShortName = "f'c = 4 ksi",
            E = 3605.0,
            Nu = 0.2,
            Gamma = 0.150 / 1728.0,
            Alpha = 5.5e-6,
            Color = IXRARIXColor.FromRgb(170, 170, 170),
            Fc = 4.0
        }.ToConcrete();

        [DisplayName("f'c")]
        [Description("Specified compressive strength of concrete")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Fc { get; }

        /// <summary>
        /// The object initializer sets f'c first, and Fill then adds the common values.
        /// </summary>
        public override MaterialBuilder ToBuilder() => Fill(new ConcreteBuilder { Fc = Fc });

        /// <summary>
        /// f'c is checked before the base rules, so a material with Fc = 0 and E = 0 reports the
        /// f'c message.
        /// </summary>
        public override string IsValid() => Fc > 0.0 ? base.IsValid() : "f'c must be positive.";

        /// <summary>
        /// The cast cannot fail: base.IsSameMaterial has already required a non-null other of the
        /// same runtime type, and the &amp;&amp; stops before the cast when it did not.
        /// </summary>
        public override bool IsSameMaterial(Material other) => base.IsSameMaterial(other) && DoubleUtility.Equals(((Concrete)other).Fc, Fc);
    }

    //----------------------------------------------------------------------------------------------

    public sealed class Steel : Material, ISteel
    {
        public Steel(SteelBuilder builder) : base(builder)
        {
            Fy = builder.Fy;
            Fu = builder.Fu;
            ASTMDesignation = builder.ASTMDesignation;
        }

        /// <summary>
        /// ASTM A992: Fy = 50 ksi, Fu = 65 ksi, E = 29000 ksi, 490 pcf.
        /// </summary>
        public static Steel Default { get; } = new SteelBuilder
        {
            Path = "IXRARIX\\Steel\\A992",
            ShortName = "A992",
            E = 29000.0,
            Nu = 0.3,
            Gamma = 0.490 / 1728.0,
            Alpha = 6.5e-6,
            Color = IXRARIXColor.FromRgb(70, 110, 170),
            Fy = 50.0,
            Fu = 65.0,
            ASTMDesignation = "A992"
        }.ToSteel();

        public double Fy { get; }
        public double Fu { get; }
        public string ASTMDesignation { get; }

        public override MaterialBuilder ToBuilder() => Fill(new SteelBuilder { Fy = Fy, Fu = Fu, ASTMDesignation = ASTMDesignation });

        /// <summary>
        /// One message covers both strengths, and it is given before any of the base checks; NaN in
        /// either one also fails here.
        /// </summary>
        public override string IsValid() => Fy > 0.0 && Fu > 0.0 ? base.IsValid() : "Fy and Fu must be positive.";

        /// <summary>
        /// The casts are protected in the same way as in Concrete, by the base type check that
        /// comes before them.
        /// </summary>
        public override bool IsSameMaterial(Material other) =>
            base.IsSameMaterial(other) && DoubleUtility.Equals(((Steel)other).Fy, Fy) && DoubleUtility.Equals(((Steel)other).Fu, Fu);
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// An aluminum alloy with its base strengths and its strengths in the heat-affected zone of
    /// welds (the "w" values).
    /// </summary>
    public sealed class Aluminum : Material
    {
        public Aluminum(AluminumBuilder builder) : base(builder)
        {
            Ftu = builder.Ftu;
            Fty = builder.Fty;
            Fcy = builder.Fcy;
            Fsu = builder.Fsu;
            Ftuw = builder.Ftuw;
            Ftyw = builder.Ftyw;
            Fcyw = builder.Fcyw;
            Fsuw = builder.Fsuw;
        }

        [Description("Tensile ultimate strength")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Ftu { get; }
        [Description("Tensile yield strength")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Fty { get; }
        [Description("Compressive yield strength")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Fcy { get; }
        [Description("Shear ultimate strength")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Fsu { get; }
        [Description("Tensile ultimate strength within 1 in. of a weld")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Ftuw { get; }
        [Description("Tensile yield strength within 1 in. of a weld")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Ftyw { get; }
        [Description("Compressive yield strength within 1 in. of a weld")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Fcyw { get; }
        [Description("Shear ultimate strength within 1 in. of a weld")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Fsuw { get; }

        public override MaterialBuilder ToBuilder() => Fill(new AluminumBuilder
        {
            Ftu = Ftu, Fty = Fty, Fcy = Fcy, Fsu = Fsu, Ftuw = Ftuw, Ftyw = Ftyw, Fcyw = Fcyw, Fsuw = Fsuw
        });

        public override string IsValid()
        {
            // A single zero, negative or NaN value among the eight strengths gives the one
            // aluminum message, before E or the other common values are looked at.
            return Ftu > 0.0 && Fty > 0.0 && Fcy > 0.0 && Fsu > 0.0 && Ftuw > 0.0 && Ftyw > 0.0 && Fcyw > 0.0 && Fsuw > 0.0
                ? base.IsValid()
                : "The aluminum strengths must be positive.";
        }

        public override bool IsSameMaterial(Material other)
        {
            // The base check already guarantees the type, so the pattern match only binds a for
            // the strength comparisons.
            return base.IsSameMaterial(other) && other is Aluminum a
                && DoubleUtility.Equals(a.Ftu, Ftu) && DoubleUtility.Equals(a.Fty, Fty) && DoubleUtility.Equals(a.Fcy, Fcy) && DoubleUtility.Equals(a.Fsu, Fsu)
                && DoubleUtility.Equals(a.Ftuw, Ftuw) && DoubleUtility.Equals(a.Ftyw, Ftyw) && DoubleUtility.Equals(a.Fcyw, Fcyw) && DoubleUtility.Equals(a.Fsuw, Fsuw);
        }
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// Materials compared by IsSameMaterial.
    /// </summary>
    public sealed class EqualMaterials : IEqualityComparer<Material>
    {
        /// <summary>
        /// The comparer holds no state, so one shared instance serves every caller.
        /// </summary>
        public static EqualMaterials Instance { get; } = new EqualMaterials();

        /// <summary>
        /// Two nulls are equal; a null on the left with a material on the right is not; a material
        /// on the left with a null on the right is not either, because IsSameMaterial rejects a
        /// null other.
        /// </summary>
        public bool Equals(Material a, Material b) => a is null ? b is null : a.IsSameMaterial(b);

        /// <summary>
        /// Hashes by runtime type alone, because values that are equal within the tolerance may
        /// differ in their bits; equal materials always share a type, so they always share a hash,
        /// and null hashes to 0.
        /// </summary>
        public int GetHashCode(Material material) => material?.GetType().GetHashCode() ?? 0;
    }

    /// <summary>
    /// Kind tests on materials.
    /// </summary>
    public static class MaterialExtensions
    {
        public static bool IsWood(this IMaterial material) => material is IWood;

        /// <summary>
        /// Tests for the Concrete class itself, while IsWood tests for the IWood interface.
        /// </summary>
        public static bool IsConcrete(this IMaterial material) => material is Concrete;
    }
}
