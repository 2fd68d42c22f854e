/*
 * Sets out what a concrete design specification must supply. Beam flexure, shear, torsion and
 * steel-limit checks work against a ConcreteBeamSection, while column axial, interaction,
 * slenderness and shear checks work against a ConcreteColumnShape. Results come back as
 * SpecCapacity, CheckUnity or plain numbers. Several checks have both beam and column overloads,
 * chosen by the section type passed in, and two overloads work from raw numbers instead of a
 * shape.
 */
using IXRARIX.Core.Utility;
using System.Collections.Generic;

using IXRARIX.Data.Shapes;
using IXRARIX.Design.Results;

namespace IXRARIX.Design.Members.Concrete
{
    public interface IConcreteSpec
    {
        SpecCapacity PhiMn(ConcreteBeamSection section, bool isPositive);

        double CalcD(ConcreteBeamSection section, bool bottom);

        double ShearD(ConcreteBeamSection section, bool bottom);

        /// <summary>
        /// Returns double?, so a caller must handle a missing result for a given moment.
        /// </summary>
        double? AsRequired(ConcreteBeamSection section, double mu);

        double AsMax(ConcreteBeamSection section, bool isPositive);

        SpecCapacity PhiVn(ConcreteBeamSection section, double vu, double mu, double fx, double tu, bool highSeismic);

        SpecCapacity StrengthAvOverS(ConcreteBeamSection section, double vu, double mu, double fx, bool highSeismic);

        CheckUnity PhiTn(ConcreteBeamSection section, double vu, double mu, double fx, double tu, bool highSeismic);

        bool AboveTorsionThreshold(ConcreteBeamSection section, double fx, double tu);

        CheckUnity CheckAsMin(ConcreteBeamSection section, double mu);
        /// <summary>
        /// These are the beam overloads. The column versions further down take a ShearForceSet
        /// instead of separate force values, and the compiler picks between them by section type.
        /// </summary>
        CheckUnity CheckTransverseMinSteel(ConcreteBeamSection section, double vu, double mu, double fx, double tu, bool isHighSeismic);
        CheckUnity CheckTransverseSpacing(ConcreteBeamSection section, double vu, double mu, double fx, double tu, bool isHighSeismic);

        double CalcEffectiveSlabWidth(ConcreteBeamSection section, double L, double beamSpacing);
        bool IsLightWeight(double concreteWeight);

        IEnumerable<string> DeepBeamWarning(ConcreteBeamSection section, double clearSpan);

        CheckUnity CheckColumnMaxMinSteel(Column.ConcreteColumnShape shape, SpliceType spliceType);

        SpecCapacity PhiPn(Column.ConcreteColumnShape shape);

        double PhiAxial(bool isSprial);

        SpecCapacity PhiPnTension(Column.ConcreteColumnShape shape);

        bool CheckForSlenderColumn(Column.ConcreteColumnShape shape, double kl, double m1, double m2, double fx, bool isWeak, bool isSideSway);

        Column.InteractionDiagramPair InteractionCapacity(Column.ConcreteColumnShape shape);

        CheckUnity CheckShear(Column.ConcreteColumnShape section, ConcreteColumnCheckProcess.ShearForceSet shear, bool highSeismic);

        /// <summary>
        /// Takes one ShearForceSet for each axis, strong and weak, where CheckShear takes a single
        /// set.
        /// </summary>
        CheckUnity CheckBiaxialShear(Column.ConcreteColumnShape section, bool highSeismic,
            ConcreteColumnCheckProcess.ShearForceSet strong, ConcreteColumnCheckProcess.ShearForceSet weak);

        CheckUnity CheckTransverseMinSteel(Column.ConcreteColumnShape section, ConcreteColumnCheckProcess.ShearForceSet shearSet, bool isHighSeismic);

        CheckUnity CheckTransverseSpacing(Column.ConcreteColumnShape section, ConcreteColumnCheckProcess.ShearForceSet shearSet, bool isHighSeismic);

        /// <summary>
        /// Raw-number overload of PhiPn. Strength, gross and steel areas, steelAsFy, transverse
        /// type and minimum dimension are passed directly instead of a shape.
        /// </summary>
        double PhiPn(double fpc, double aGross, double aSteel, double steelAsFy, ConfinementReinfType transverseType, double minDimension);

        /// <summary>
        /// The @ prefix lets the C# keyword as serve as a parameter name.
        /// </summary>
        SpecCapacity PhiPnTension(double @as, double fy, double aGross);
    }

    public enum SpliceType { Normal, Tangential, Bearing, Mechanical };

    public enum ConfinementReinfType { Ties, Spiral, Other };
}
