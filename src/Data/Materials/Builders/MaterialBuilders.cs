/*
 * Holds the editable values of a material before it becomes an immutable Material. Each builder's
 * ToConcrete, ToSteel or ToAluminum passes the builder itself to that material's constructor,
 * which reads the values into get-only properties. ToMaterial gives callers that hold only a
 * MaterialBuilder a material of the matching kind. Nothing is validated here; that is left to
 * IsValid on the material that results.
 */
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Materials.Builders
{
    /// <summary>
    /// The editable values of a material; ToMaterial makes the immutable material.
    /// </summary>
    public abstract class MaterialBuilder
    {
        public string Path { get; set; }
        public string ShortName { get; set; }
        public double E { get; set; }
        public double Nu { get; set; }
        public double Gamma { get; set; }
        public double Alpha { get; set; }
        public bool IsCustom { get; set; }
        public IXRARIXColor Color { get; set; }

        /// <summary>
        /// Each subclass answers with its own typed conversion, so the runtime kind of the builder
        /// decides the kind of material.
        /// </summary>
        public abstract Material ToMaterial();
    }

    public sealed class ConcreteBuilder : MaterialBuilder
    {
        public double Fc { get; set; }

        public Concrete ToConcrete() => new Concrete(this);

        public override Material ToMaterial() => ToConcrete();
    }

    public sealed class SteelBuilder : MaterialBuilder
    {
        public double Fy { get; set; }
        public double Fu { get; set; }
        public string ASTMDesignation { get; set; }

        public Steel ToSteel() => new Steel(this);

        public override Material ToMaterial() => ToSteel();
    }

    public sealed class AluminumBuilder : MaterialBuilder
    {
        public double Ftu { get; set; }
        public double Fty { get; set; }
        public double Fcy { get; set; }
        public double Fsu { get; set; }
        public double Ftuw { get; set; }
        public double Ftyw { get; set; }
        public double Fcyw { get; set; }
        public double Fsuw { get; set; }

        public Aluminum ToAluminum() => new Aluminum(this);

        public override Material ToMaterial() => ToAluminum();
    }
}
